/*
 * Creates script triggers for this runtime. Only interaction triggers are built, as
 * ObjectInteractionTrigger instances over the focus selector. Requests for timer, intersection,
 * property or selector-set triggers return null, so no trigger object exists for them.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Environment;
using Velletra.HoloScript.Runtime;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;

namespace Assets.Scripts.HoloScript
{
    public class UnityTriggerFactory : ITriggerFactory
    {
        public ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger)
        {
            return null;
        }

        public ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus)
        {
            // Argument order differs from this method's signature: focus is passed before the
            // trigger definition.
            return new ObjectInteractionTrigger(sys, focus,  trigger);
        }

        public ITrigger Intersection(
            ScriptingSystem sys,
            IntersectionTrigger trigger,
            ViewSelector vsa,
            IGeometricObject geoA,
            ViewSelector vsb,
            IGeometricObject geoB)
        {
            return null;
        }

        public ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false)
        {
            return null;
        }

        public ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector)
        {
            return null;
        }
    }
}
