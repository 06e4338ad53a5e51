/*
 * Converts one interaction into the plain JS object passed to a script callback, substituting
 * defaults wherever a value is null.
 */
using Jint;
using Jint.Native;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Values;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// What an interaction trigger hands the script: who interacted (the controller kind), with which
    /// modifier keys, where the pointer hit, and the trigger's own settings.
    /// </summary>
    public class InteractionTriggerEvent
    {
        public string interactorType;
        public InteractionTrigger trigger;
        public InteractorModifierState modifiers;
        public RayIntersection intersection;

        public JsValue ToJs(Engine engine)
        {
            var o = new JsObject(engine);
            // A missing interactor type becomes JS null rather than an absent field.
            o.Set("interactorType", interactorType == null ? JsValue.Null : new JsString(interactorType));
            // The trigger field is left out when there is no trigger. Its null flags read as true,
            // matching an on() call that omitted them, and a null interactionType reads as "".
            if (trigger != null)
            {
                var t = new JsObject(engine);
                t.Set("interactionType", trigger.interactionType ?? "");
                t.Set("enableXrInteractions", trigger.enableXrInteractions ?? true);
                t.Set("enable2dInteractions", trigger.enable2dInteractions ?? true);
                o.Set("trigger", t);
            }
            // modifiers is always present; with no modifier state, every key reads false.
            var m = new JsObject(engine);
            m.Set("altDown", modifiers?.altDown ?? false);
            m.Set("ctrlDown", modifiers?.ctrlDown ?? false);
            m.Set("shiftDown", modifiers?.shiftDown ?? false);
            o.Set("modifiers", m);
            o.Set("intersection", JsConvert.ToJs(engine, intersection));
            return o;
        }
    }
}
