/*
 * Installs the holo and console globals into the scripting system's engine. Each function is a
 * ClrFunction that converts its JS arguments with the small helpers at the bottom and forwards to
 * a service of the ScriptingSystem. Functions that need the calling script find it through the
 * runtime's contextual context, so they work only while a script is running. on turns a trigger
 * description into an ITrigger through the system's factory and registers it with the script.
 * Optional services are checked by Need, which raises a JavaScript Error naming what the room
 * lacks.
 */
using System;
using System.Linq;
using Jint;
using Jint.Native;
using Jint.Native.Function;
using Jint.Native.Object;
using Jint.Runtime;
using Jint.Runtime.Interop;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.HoloScript.Runtime.Data;
using Velletra.HoloScript.Runtime.Selectors;
using Velletra.HoloScript.Runtime.Values;
using Velletra.HoloScript.RoomScriptingSystem.Triggers;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    /// <summary>
    /// The globals scripts see: <c>console</c> (log, info, warn, error) and <c>holo</c>. Paths and ids are
    /// relative to the script's own object unless they start with "/".
    /// <list type="bullet">
    /// <item>self() — the absolute id of the script's object; get(path), set(path, value) — room properties
    /// (a write is posted as a property operation);</item>
    /// <item>on(trigger, callback) returns a handle for off(handle). Triggers: {type: "timer", seconds, repeat},
    /// {type: "interaction", target, interactionType: "interact" | "point", enableXrInteractions,
    /// enable2dInteractions}, {type: "property", property, immediate}, {type: "selectorSet", target,
    /// setChange: "added" | "removed" | "both"}, {type: "intersection", a, b, radiusA, radiusB,
    /// intersectionType: "enter" | "exit" | "both"};</item>
    /// <item>rayTest(origin, direction, options), parabolaTest(origin, direction, accel, options) with options
    /// {onlySolidSurfaces}: a hit or null;</item>
    /// <item>okDialog(msg, title, onOk), yesNoDialog(msg, title, yes, no, onYes, onNo), openUrl(url),
    /// openSpace(spaceId, prompt), whenLoaded(callback), isLoaded();</item>
    /// <item>debugSphere(point, id, color, remove, size), debugPlane(point, normal, color, id, remove, size),
    /// debugRay(from, to, color, id, remove, size), debugTexture(path, position, id, remove, size).</item>
    /// </list>
    /// </summary>
    internal static class ScriptApi
    {
        public static void Install(ScriptingSystem sys)
        {
            var engine = sys.Engine;
            var holo = new JsObject(engine);
            // Wraps a C# body as a named JS function. The JS this value is ignored, so the
            // functions behave the same when detached from holo or console.
            void Fn(ObjectInstance target, string name, Func<JsValue[], JsValue> body)
            {
                target.Set(name, new ClrFunction(engine, name, (self, args) => body(args)));
            }
            // Runs a side effect and returns undefined, for functions that have no result in JS.
            JsValue Done(Action a)
            {
                a();
                return JsValue.Undefined;
            }

            // self, get and set work relative to Origin, which is the script's originating
            // container or, without one, the properties root.
            Fn(holo, "self", a => Origin(sys).AbsoluteId.ToString());
            Fn(holo, "get", a => ScriptProperties.Get(sys, ResolveId(sys, a, 0)));
            // set builds an operation from the existing property's type, or from the value's shape
            // for a new property, posts it and returns undefined.
            Fn(holo, "set", a => Done(() => sys.PostPropertyOperation(ScriptProperties.BuildSetOperation(sys, ResolveId(sys, a, 0), Arg(a, 1)))));
            Fn(holo, "on", a => Register(sys, Arg(a, 0), Callback(sys, a, 1)));
            // The handle goes through JS ToNumber and is truncated to int, so off("3") removes the
            // trigger with handle 3.
            Fn(holo, "off", a => Current(sys).Resources.RemoveTrigger((int)TypeConverter.ToNumber(Arg(a, 0))));

            // The ray is built from origin and direction as given. Options default to
            // onlySolidSurfaces false, and the hit is converted by JsConvert.ToJs.
            Fn(holo, "rayTest", a => JsConvert.ToJs(engine, Need(sys, sys.RayTest, "ray tests")
                .TestRay(new Ray(JsConvert.ToFloat3(Arg(a, 0)), JsConvert.ToFloat3(Arg(a, 1))), RayOptions(Arg(a, 2)))));
            Fn(holo, "parabolaTest", a => JsConvert.ToJs(engine, Need(sys, sys.RayTest, "ray tests")
                .TestParabola(new Ray(JsConvert.ToFloat3(Arg(a, 0)), JsConvert.ToFloat3(Arg(a, 1))), JsConvert.ToFloat3(Arg(a, 2)), RayOptions(Arg(a, 3)))));

            Fn(holo, "okDialog", a =>
            {
                // The callback is wrapped before the dialog is shown, while the calling script is
                // still current. A missing or non-function callback becomes null.
                var onOk = Later(sys, Arg(a, 2));
                return Done(() => Need(sys, sys.UiConnector, "dialogs").PresentOkDialog(Str(a, 0), Str(a, 1), onOk));
            });
            Fn(holo, "yesNoDialog", a =>
            {
                var onYes = Later(sys, Arg(a, 4));
                var onNo = Later(sys, Arg(a, 5));
                // Button labels default to "Yes" and "No" when those arguments are null or
                // undefined. Arguments 4 and 5 are the callbacks.
                return Done(() => Need(sys, sys.UiConnector, "dialogs").PresentYesNoDialog(Str(a, 0), Str(a, 1), Str(a, 2) ?? "Yes", Str(a, 3) ?? "No", onYes, onNo));
            });
            Fn(holo, "openUrl", a => Done(() => Need(sys, sys.LinkFollower, "links").OpenSystemUrl(Str(a, 0))));
            // The prompt argument defaults to an empty string.
            Fn(holo, "openSpace", a => Done(() => Need(sys, sys.LinkFollower, "links").ChangeOpenedSpace(Str(a, 0), Str(a, 1) ?? "")));
            Fn(holo, "whenLoaded", a =>
            {
                // The script is captured up front so the registration returned by
                // OnRoomLoadingComplete is added to this script's resources. Unlike the dialogs, a
                // non-function callback throws a TypeError here.
                var script = Current(sys);
                var callback = Later(sys, Callback(sys, a, 0));
                return Done(() => script.Resources.Add(Need(sys, sys.LoadingStatus, "loading status").OnRoomLoadingComplete(callback)));
            });
            Fn(holo, "isLoaded", a => Need(sys, sys.LoadingStatus, "loading status").IsRoomLoadComplete);

            // debugSphere is the only debug function that defaults its remove flag to true and
            // takes the id before the colour; the others default remove to false. Colour defaults
            // to (1, 0, 0, 1) and size to 0.3.
            Fn(holo, "debugSphere", a => Done(() => Need(sys, sys.DebugVisualizer, "debug shapes")
                .DebugSphere(JsConvert.ToFloat3(Arg(a, 0)), Str(a, 1), Color(a, 2), Bool(a, 3, true), Size(a, 4))));
            Fn(holo, "debugPlane", a => Done(() => Need(sys, sys.DebugVisualizer, "debug shapes")
                .DebugPlane(JsConvert.ToFloat3(Arg(a, 0)), JsConvert.ToFloat3(Arg(a, 1)), Color(a, 2), Str(a, 3), Bool(a, 4, false), Size(a, 5))));
            Fn(holo, "debugRay", a => Done(() => Need(sys, sys.DebugVisualizer, "debug shapes")
                .DebugRay(JsConvert.ToFloat3(Arg(a, 0)), JsConvert.ToFloat3(Arg(a, 1)), Color(a, 2), Str(a, 3), Bool(a, 4, false), Size(a, 5))));
            // The texture path is resolved like a property path, relative to the script's object.
            Fn(holo, "debugTexture", a => Done(() => Need(sys, sys.DebugVisualizer, "debug shapes")
                .DebugDrawTexture(ResolveId(sys, a, 0), JsConvert.ToFloat3(Arg(a, 1)), Str(a, 2), Bool(a, 3, false), Size(a, 4))));

            var console = new JsObject(engine);
            // warn is written under the category "warning". Each lambda captures its own category
            // because a foreach variable is fresh on every iteration. Arguments are joined with
            // single spaces after Describe.
            foreach (var (name, category) in new[] { ("log", "log"), ("info", "info"), ("warn", "warning"), ("error", "error") })
                Fn(console, name, a => Done(() => sys.DebugMessages.Write(category, Current(sys).ModuleName, string.Join(" ", a.Select(Describe)))));
            // holo.log writes exactly as console.log does.
            Fn(holo, "log", a => Done(() => sys.DebugMessages.Write("log", Current(sys).ModuleName, string.Join(" ", a.Select(Describe)))));

            // The globals are published only after both objects are complete.
            engine.SetValue("holo", holo);
            engine.SetValue("console", console);
        }

        private static int Register(ScriptingSystem sys, JsValue desc, JsValue callback)
        {
            // The script is fetched first, so a call outside a running script fails before any
            // trigger is created.
            var script = Current(sys);
            var type = JsConvert.Text(desc, "type");
            ITrigger trigger;
            switch (type)
            {
                case "timer":
                    // seconds is taken as given; TimerTriggerImpl clamps it when scheduling.
                    var timer = new TimerTrigger { seconds = JsConvert.Number(desc, "seconds"), repeat = JsConvert.Flag(desc, "repeat") ?? false };
                    trigger = sys.CreateTrigger(f => f.Timer(sys, timer));
                    break;
                case "interaction":
                    // Absent XR and 2D flags stay null here, and InteractionTriggerEvent reports a
                    // null flag as true.
                    var interaction = new InteractionTrigger
                    {
                        interactionType = JsConvert.Text(desc, "interactionType") ?? "interact",
                        enableXrInteractions = JsConvert.Flag(desc, "enableXrInteractions"),
                        enable2dInteractions = JsConvert.Flag(desc, "enable2dInteractions"),
                    };
                    var focus = new ViewSelector(JsConvert.Text(desc, "target"));
                    trigger = sys.CreateTrigger(f => f.Interaction(sys, interaction, focus));
                    break;
                case "property":
                    // The property path is resolved against the script's object, and immediate
                    // defaults to false.
                    trigger = PropertyTrigger(sys, Resolve(sys, JsConvert.Text(desc, "property")), JsConvert.Flag(desc, "immediate") ?? false);
                    break;
                case "selectorSet":
                    var set = new SelectorSetTrigger { setChange = JsConvert.Text(desc, "setChange") ?? "both" };
                    // The trigger resolves the selector from the script's originating container,
                    // or from its root when the selector is absolute.
                    var selector = new ViewSelector(JsConvert.Text(desc, "target"));
                    trigger = sys.CreateTrigger(f => f.SelectorSet(sys, set, selector));
                    break;
                case "intersection":
                    // Intersection triggers default to reporting only "enter". radiusA and radiusB
                    // give the sphere size for each side.
                    var inter = new IntersectionTrigger { intersectionType = JsConvert.Text(desc, "intersectionType") ?? "enter" };
                    var vsa = new ViewSelector(JsConvert.Text(desc, "a"));
                    var vsb = new ViewSelector(JsConvert.Text(desc, "b"));
                    var geoA = new SphereGeometry((float)JsConvert.Number(desc, "radiusA"));
                    var geoB = new SphereGeometry((float)JsConvert.Number(desc, "radiusB"));
                    trigger = sys.CreateTrigger(f => f.Intersection(sys, inter, vsa, geoA, vsb, geoB));
                    break;
                default:
                    // Any type not listed here, including a missing one, is a TypeError in the
                    // script.
                    throw new JavaScriptException(sys.Engine.Intrinsics.TypeError, $"Unknown trigger type '{type}'");
            }
            // A null trigger is reported to the script as an Error naming the type.
            if (trigger == null)
                throw new JavaScriptException(sys.Engine.Intrinsics.Error, $"This room has no {type} triggers");
            // The returned int is the handle that off expects.
            return script.AddTrigger(trigger, callback);
        }

        /// <summary>A property trigger typed by the property's value type when the property exists already.</summary>
        private static ITrigger PropertyTrigger(ScriptingSystem sys, PropertyId id, bool immediate)
        {
            var valueType = typeof(object);
            // Walks the runtime type's base chain to the first AProperty<T> and uses its T. For
            // example, a property class deriving from AProperty<double> gives Property<double>. A
            // missing property, or one with no such base, keeps object.
            for (var t = sys.PropertiesRoot.FindProperty(id)?.GetType(); t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(AProperty<>))
                {
                    valueType = t.GetGenericArguments()[0];
                    break;
                }
            }
            var method = typeof(ITriggerFactory).GetMethod(nameof(ITriggerFactory.Property)).MakeGenericMethod(valueType);
            // Reflection does not fill the optional immediatelyFire parameter, so all three
            // arguments are passed explicitly.
            return sys.CreateTrigger(f => (ITrigger)method.Invoke(f, new object[] { sys, id, immediate }));
        }

        private static ModuleScript Current(ScriptingSystem sys)
        {
            // Throws a C# InvalidOperationException, not a JavaScript error, when no script is
            // running.
            return sys.RuntimeImpl.ContextualContext?.ContextScript
                ?? throw new InvalidOperationException("Script functions can only be called by a running script");
        }

        private static PropertySetManager Origin(ScriptingSystem sys)
        {
            return Current(sys).ScriptInitiatorContext.OriginatingPropertyContainer ?? sys.PropertiesRoot;
        }

        private static PropertyId Resolve(ScriptingSystem sys, string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new JavaScriptException(sys.Engine.Intrinsics.TypeError, "A property path is needed");
            // Combines the given path with the absolute id of Origin.
            return PropertyId.Resolve(Origin(sys).AbsoluteId, new PropertyId(path));
        }

        private static PropertyId ResolveId(ScriptingSystem sys, JsValue[] a, int i)
        {
            // Str turns null and undefined into null, so an omitted path reaches the TypeError in
            // Resolve.
            return Resolve(sys, Str(a, i));
        }

        /// <summary>Wraps a script callback so it runs later, as the current script, on the scheduler.</summary>
        private static Action Later(ScriptingSystem sys, JsValue callback)
        {
            // Anything that is not a function, including undefined for an omitted argument, gives
            // null, so the caller receives no callback.
            if (!(callback is Function))
                return null;
            var script = Current(sys);
            // The script is captured now. The returned action dispatches the call through the
            // scripting system instead of invoking it directly.
            return () => sys.Dispatch(() => script.Invoke(callback));
        }

        private static JsValue Callback(ScriptingSystem sys, JsValue[] a, int i)
        {
            var f = Arg(a, i);
            if (!(f is Function))
                throw new JavaScriptException(sys.Engine.Intrinsics.TypeError, "A callback function is needed");
            return f;
        }

        private static T Need<T>(ScriptingSystem sys, T service, string what) where T : class
        {
            return service ?? throw new JavaScriptException(sys.Engine.Intrinsics.Error, $"This room offers no {what}");
        }

        private static RayTestOptions RayOptions(JsValue v)
        {
            return new RayTestOptions { onlySolidSurfaces = JsConvert.Flag(v, "onlySolidSurfaces") ?? false };
        }

        private static JsValue Arg(JsValue[] a, int i)
        {
            // Missing arguments read as undefined, as in JavaScript.
            return i < a.Length ? a[i] : JsValue.Undefined;
        }

        private static string Str(JsValue[] a, int i)
        {
            var v = Arg(a, i);
            // null and undefined give null so callers can apply ?? defaults. Other values go
            // through JS ToString, so 5 becomes "5".
            return v.IsNull() || v.IsUndefined() ? null : TypeConverter.ToString(v);
        }

        private static bool Bool(JsValue[] a, int i, bool fallback)
        {
            var v = Arg(a, i);
            // Only undefined uses the fallback; null converts to false.
            return v.IsUndefined() ? fallback : TypeConverter.ToBoolean(v);
        }

        private static float Size(JsValue[] a, int i)
        {
            var v = Arg(a, i);
            // Non-number sizes, including numeric strings, fall back to 0.3.
            return v.IsNumber() ? (float)v.AsNumber() : 0.3f;
        }

        private static Color4F Color(JsValue[] a, int i)
        {
            var v = Arg(a, i);
            // Non-object colours fall back to (1, 0, 0, 1).
            return v.IsObject() ? JsConvert.ToColor(v) : new Color4F(1, 0, 0, 1);
        }

        private static string Describe(JsValue v)
        {
            // Strings are written without quotes; other values use JsValue.ToString.
            return v.IsString() ? v.AsString() : v.ToString();
        }
    }
}
