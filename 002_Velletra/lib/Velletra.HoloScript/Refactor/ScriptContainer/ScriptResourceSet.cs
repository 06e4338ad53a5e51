using System;
using System.Collections.Generic;
using Jint.Native;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;

namespace Velletra.HoloScript.Refactor.ScriptContainer
{
    /// <summary>
    /// What one running script holds: its active triggers (by handle) and other subscriptions. Releasing
    /// the set deactivates and deconstructs every trigger and disposes every subscription.
    /// </summary>
    public class ScriptResourceSet
    {
        private readonly Dictionary<int, (ITrigger trigger, EventHandler<JsValue> handler)> triggers = new Dictionary<int, (ITrigger, EventHandler<JsValue>)>();
        private readonly List<IDisposable> disposables = new List<IDisposable>();
        private int nextHandle = 1;

        /// <summary>Hooks <paramref name="handler"/> to <paramref name="trigger"/>, constructs and activates it; returns its handle.</summary>
        public int AddTrigger(ITrigger trigger, EventHandler<JsValue> handler)
        {
            var handle = nextHandle++;
            triggers.Add(handle, (trigger, handler));
            trigger.trigger += handler;
            trigger.Construct();
            trigger.Activate(false);
            return handle;
        }

        public bool RemoveTrigger(int handle)
        {
            if (!triggers.TryGetValue(handle, out var entry))
                return false;
            triggers.Remove(handle);
            Stop(entry.trigger, entry.handler);
            return true;
        }

        public void Add(IDisposable disposable)
        {
            if (disposable != null)
                disposables.Add(disposable);
        }

        public void ReleaseAll()
        {
            foreach (var entry in triggers.Values)
                Stop(entry.trigger, entry.handler);
            triggers.Clear();
            foreach (var d in disposables)
                d.Dispose();
            disposables.Clear();
        }

        private static void Stop(ITrigger trigger, EventHandler<JsValue> handler)
        {
            trigger.trigger -= handler;
            trigger.Deactivate();
            trigger.Deconstruct();
        }
    }
}
