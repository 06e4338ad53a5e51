using System;
using Jint.Native;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Something that calls a script back. The runtime drives the lifecycle Construct, Activate, Deactivate,
    /// Deconstruct; while active, the trigger raises <see cref="trigger"/> with the value handed to the
    /// script's callback.
    /// </summary>
    public interface ITrigger
    {
        void Construct();

        void Activate(bool isReactivationAfterTrigger);

        void Deactivate();

        void Deconstruct();

        event EventHandler<JsValue> trigger;
    }
}
