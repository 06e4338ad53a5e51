/*
 * Answers whether an action is permitted, based on the current policy dictionary and an active
 * flag. ResolveAction gives a one-off answer; a handle gives a live answer that recomputes on
 * every change. The handle subscribes to policy additions, changes and removals, to the active
 * flag and to its context setting, and computes its first value in the constructor. Disposing the
 * handle removes all five subscriptions.
 */
using System;
using System.Linq;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;

namespace Velletra.Comm
{
    /// <summary>A policy decision that follows changes to the policies and to its context.</summary>
    public interface IEvaluatedPolicyHandle : IDisposable
    {
        IReadonlySetting<bool> LiveValue { get; }
    }

    /// <summary>
    /// Decides whether an action is allowed: when the customer enforces policies, an enabled policy
    /// for the action must name one of the user's customer or space roles, or grant it to owners
    /// of what is acted on. Without enforcement every action is allowed.
    /// </summary>
    public class LivePolicyEvaluator
    {
        private readonly IReadonlyNotifyDictionary<string, NotifyPolicyData> policies;
        private readonly IReadonlySetting<bool> isActive;

        public LivePolicyEvaluator(IReadonlyNotifyDictionary<string, NotifyPolicyData> policies, IReadonlySetting<bool> isActive)
        {
            this.policies = policies;
            this.isActive = isActive;
        }

        public bool ResolveAction(ActionName action, PolicyContext context)
        {
            // The active check comes first, so with enforcement off even a null context is
            // allowed.
            if (!isActive.Value)
                return true;
            if (context == null)
                return false;
            // Example: an enabled policy for edit with roles viewer and owner false allows a user
            // who has viewer as a customer or space role. With roles null and owner true, it
            // allows only when the context says the local user owns the space, content or object.
            // Disabled policies and policies for other actions never grant anything, and with no
            // matching policy the answer is false.
            return policies.Values.Any(p => p.enabled && p.action == action.Name &&
                ((p.owner && context.OwnedByLocalUser) || (p.roles ?? new string[0]).Any(r => context.ClientRoles.Contains(r) || context.SpaceRoles.Contains(r))));
        }

        public IEvaluatedPolicyHandle EvaluatePolicy(string action, IReadonlySetting<PolicyContext> context) => new Handle(this, new ActionName(action), context);

        private class Handle : IEvaluatedPolicyHandle
        {
            private readonly LivePolicyEvaluator owner;
            private readonly ActionName action;
            private readonly IReadonlySetting<PolicyContext> context;
            private readonly Setting<bool> value = new Setting<bool>();

            public Handle(LivePolicyEvaluator owner, ActionName action, IReadonlySetting<PolicyContext> context)
            {
                this.owner = owner;
                this.action = action;
                this.context = context;
                owner.policies.ItemAddedEvent += OnAdded;
                owner.policies.ItemChangedEvent += OnChanged;
                owner.policies.ItemRemovedEvent += OnRemoved;
                owner.isActive.ChangedEvent += OnActive;
                context.ChangedEvent += OnContext;
                // Computed once here so LiveValue is correct before any change arrives.
                Refresh();
            }

            public IReadonlySetting<bool> LiveValue => value;

            private void Refresh() => value.Value = owner.ResolveAction(action, context.Value);
            private void OnAdded(string k, NotifyPolicyData v) => Refresh();
            private void OnChanged(string k, NotifyPolicyData o, NotifyPolicyData n) => Refresh();
            private void OnRemoved(string k, NotifyPolicyData v) => Refresh();
            private void OnActive(bool n, bool o) => Refresh();
            private void OnContext(PolicyContext n, PolicyContext o) => Refresh();

            /// <summary>
            /// Until Dispose runs, the evaluator's sources hold delegates to this handle, which
            /// keeps it alive and recomputing.
            /// </summary>
            public void Dispose()
            {
                owner.policies.ItemAddedEvent -= OnAdded;
                owner.policies.ItemChangedEvent -= OnChanged;
                owner.policies.ItemRemovedEvent -= OnRemoved;
                owner.isActive.ChangedEvent -= OnActive;
                context.ChangedEvent -= OnContext;
            }
        }
    }
}
