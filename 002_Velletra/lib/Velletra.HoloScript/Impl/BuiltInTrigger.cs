using System;
using Jint.Native;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;

namespace Velletra.HoloScript.Impl
{
    /// <summary>
    /// The lifecycle shared by the engine-free triggers: Activate and Deactivate are guarded by
    /// <see cref="Initialized"/>, and firings after deactivation are dropped.
    /// </summary>
    public abstract class BuiltInTrigger : ITrigger
    {
        protected BuiltInTrigger(ScriptingSystem sys)
        {
            Sys = sys;
        }

        protected ScriptingSystem Sys { get; }

        public bool Initialized { get; private set; }

        public event EventHandler<JsValue> trigger;

        public virtual void Construct()
        {
        }

        public void Activate(bool isReactivationAfterTrigger)
        {
            if (Initialized)
                return;
            Initialized = true;
            OnActivate();
        }

        public void Deactivate()
        {
            if (!Initialized)
                return;
            Initialized = false;
            OnDeactivate();
        }

        public virtual void Deconstruct()
        {
        }

        protected abstract void OnActivate();

        protected abstract void OnDeactivate();

        /// <summary>Fires with the value <paramref name="makeValue"/> builds on the scheduler thread (the engine's thread).</summary>
        protected void Fire(Func<JsValue> makeValue)
        {
            Sys.Dispatch(() =>
            {
                if (Initialized)
                    trigger?.Invoke(this, makeValue());
            });
        }
    }
}
