using System;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// The life of one operation a user is making: shown as a preview (here and to the others) while it
    /// is edited, then posted to the journal, or cancelled. Made by <see cref="LiveOpsSystem.Create{TOp}"/>.
    /// </summary>
    public abstract class LiveOpHandler : ILiveOpHandler
    {
        public enum OperationState
        {
            /// <summary>Made, not shown yet.</summary>
            Pending,
            /// <summary>Shown as a preview.</summary>
            Transient,
            /// <summary>Posted; passes on to Completed once sent.</summary>
            PostedCompleted,
            /// <summary>Sent to the journal.</summary>
            Completed,
            /// <summary>Cancelled, and the preview withdrawn from the others.</summary>
            PostedCancelled,
            Cancelled,
            /// <summary>Could not be posted.</summary>
            Failed,
        }

        private readonly Setting<OperationState> state = new Setting<OperationState>(OperationState.Pending);
        private bool useImmediateLocalHandling = true;
        private bool shownLocally;
        private string sentTransientKey;

        protected LiveOpHandler(LiveOpsSystem system, OpLive op, string uniqueTransientId)
        {
            System = system;
            UntypedOpData = op ?? throw new ArgumentNullException(nameof(op));
            UniqueTransientId = string.IsNullOrEmpty(uniqueTransientId) ? Guid.NewGuid().ToString() : uniqueTransientId;
        }

        public LiveOpsSystem System { get; }

        /// <summary>The operation, as edited by its maker (read when it is shown or posted).</summary>
        public OpLive UntypedOpData { get; protected set; }

        /// <summary>The id of this operation's preview; the committed operation names it as the one it replaces.</summary>
        public string UniqueTransientId { get; }

        public IReadonlySetting<OperationState> State => state;

        public bool IsFinishedOrCancelled()
        {
            switch (state.Value)
            {
                case OperationState.Pending:
                case OperationState.Transient:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>Whether the operation can be shown on this client before the journal has it.</summary>
        public bool IsOpLocalAllowed(out string reason)
        {
            reason = FinishedReason() ?? WellFormedReason();
            return reason == null;
        }

        /// <summary>Whether the operation can be shown to the others as a preview.</summary>
        public bool IsOpTransientAllowed(out string reason)
        {
            reason = FinishedReason() ?? WellFormedReason() ?? System.CannotSendReason(UntypedOpData);
            return reason == null;
        }

        /// <summary>Whether the operation can be posted to the journal.</summary>
        public bool IsOpPostAllowed(out string reason)
        {
            reason = FinishedReason() ?? WellFormedReason() ?? System.CannotSendReason(UntypedOpData);
            return reason == null;
        }

        /// <summary>The operation is not shown here until the journal hands it back (the others' previews still are).</summary>
        public void SetDoNotUseImmediateLocalHandling()
        {
            useImmediateLocalHandling = false;
            if (shownLocally)
            {
                System.Journal.RemoveLocalTransient(UniqueTransientId);
                shownLocally = false;
            }
        }

        /// <summary>Shows the operation as it is now, here and to the others; call again after each edit.</summary>
        public void PostAsTransient()
        {
            if (!IsOpTransientAllowed(out var reason))
            {
                DebugOutput.Verbose($"Preview of {UntypedOpData.GetType().Name} not shown: {reason}");
                return;
            }

            if (useImmediateLocalHandling)
                ShowLocally();
            var op = UntypedOpData.ToOp();
            try
            {
                System.Connection.SendTransientEvent(new TransientEvent { Operation = op }, false, !useImmediateLocalHandling);
                sentTransientKey = LiveJournalKeys.TransientKeyOf(UntypedOpData);
            }
            catch (Exception ex)
            {
                DebugOutput.Warning($"Preview of {UntypedOpData.GetType().Name} not sent: {ex.Message}");
            }
            state.Value = OperationState.Transient;
        }

        /// <summary>Shows the operation on this client only.</summary>
        public void RenderLocallyButDoNotPost()
        {
            if (IsFinishedOrCancelled())
                return;
            ShowLocally();
            state.Value = OperationState.Transient;
        }

        /// <summary>Posts the operation to the journal; it is completed once sent (its preview stays until the journal hands it back).</summary>
        public void PostAndComplete()
        {
            if (IsFinishedOrCancelled())
                return;
            if (!IsOpPostAllowed(out var reason))
            {
                DebugOutput.Warning($"{UntypedOpData.GetType().Name} not posted: {reason}");
                Withdraw();
                Finish(OperationState.Failed);
                return;
            }

            // The preview stays until the committed operation takes its place, which may happen during the send.
            state.Value = OperationState.PostedCompleted;
            try
            {
                System.Connection.SendJournalEntry(UntypedOpData.ToOp(), UniqueTransientId);
            }
            catch (Exception ex)
            {
                DebugOutput.Warning($"{UntypedOpData.GetType().Name} not posted: {ex.Message}");
                Withdraw();
                Finish(OperationState.Failed);
                return;
            }
            Finish(OperationState.Completed);
        }

        /// <summary>Drops the operation and withdraws its preview.</summary>
        public void Cancel()
        {
            if (IsFinishedOrCancelled())
                return;
            Withdraw();
            state.Value = OperationState.PostedCancelled;
            Finish(OperationState.Cancelled);
        }

        private void ShowLocally()
        {
            System.Journal.ShowLocalTransient(UntypedOpData.Clone(), UniqueTransientId, System.LocalUserId);
            shownLocally = true;
        }

        private void Withdraw()
        {
            if (shownLocally)
                System.Journal.RemoveLocalTransient(UniqueTransientId);
            shownLocally = false;
            if (sentTransientKey == null)
                return;
            var withdrawal = new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Undo);
            withdrawal.OpsToRemove.Add(sentTransientKey);
            try
            {
                System.Connection.SendTransientEvent(new TransientEvent { Operation = withdrawal.ToOp() }, false, !useImmediateLocalHandling);
            }
            catch (Exception ex)
            {
                DebugOutput.Warning($"Withdrawal of a preview not sent: {ex.Message}");
            }
            sentTransientKey = null;
        }

        private void Finish(OperationState final)
        {
            System.Finished(this);
            state.Value = final;
        }

        private string FinishedReason()
        {
            return IsFinishedOrCancelled() ? $"The operation is already {state.Value}" : null;
        }

        private string WellFormedReason()
        {
            if (UntypedOpData is OpPropertyUpdateLive p && (p.Property == null || !p.Property.IsAbsolute || p.Assignment == null))
                return "A property update needs a property's absolute id and an assignment";
            if (UntypedOpData is OpCreateNewThingLive c && (c.ObjectContextPath == null || c.ObjectContextPath.IsEmpty))
                return "A created thing needs an id";
            return null;
        }
    }
}
