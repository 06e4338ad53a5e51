using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Selectors;

namespace Velletra.HoloScript.RoomScriptingSystem.Triggers
{
    /// <summary>
    /// Makes the engine's triggers. A null result means the engine has none of that kind, and the scripting
    /// system uses its own (timers, properties, selector sets and intersections need no engine).
    /// </summary>
    public interface ITriggerFactory
    {
        ITrigger Timer(ScriptingSystem sys, TimerTrigger trigger);

        ITrigger Interaction(ScriptingSystem sys, InteractionTrigger trigger, ViewSelector focus);

        ITrigger Intersection(ScriptingSystem sys, IntersectionTrigger trigger, ViewSelector vsa, IGeometricObject geoA, ViewSelector vsb, IGeometricObject geoB);

        /// <summary>Fires when the property at <paramref name="propId"/> changes (and at once with <paramref name="immediatelyFire"/>).</summary>
        ITrigger Property<T>(ScriptingSystem sys, PropertyId propId, bool immediatelyFire = false);

        ITrigger SelectorSet(ScriptingSystem sys, SelectorSetTrigger trigger, ViewSelector selector);
    }
}
