/*
 * Builds the engine-free trigger implementations for a ScriptingSystem. Each factory method only
 * wraps its arguments in the matching Impl class, and that class starts work when it is activated.
 * Interaction returns null instead of an object, so this factory offers no interaction trigger.
 */
using Velletra.Comm.Prop;
using Velletra.HoloScript.RoomScriptingSystem;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.Impl
{
    /// <summary>
    /// The triggers that need no engine. Interactions need the engine's input, so there is none here.
    /// </summary>
    public class BuiltInTriggerFactory : ITriggerFactory
    {
        public ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger)
        {
            return new TimerTriggerImpl(sys, trigger);
        }

        public ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus)
        {
            return null;
        }

        public ITrigger Intersection(ScriptingSystem sys, IntersectionTrigger trigger, ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB)
        {
            return new IntersectionTriggerImpl(sys, trigger, vsa, geoA, vsb, geoB);
        }

        /// <summary>
        /// T is chosen by the caller. ScriptApi picks it by reflection from the property's value
        /// type and falls back to object.
        /// </summary>
        public ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false)
        {
            return new PropertyTriggerImpl<T>(sys, propId, immediatelyFire);
        }

        public ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector)
        {
            return new SelectorSetTriggerImpl(sys, trigger, selector);
        }
    }
}
