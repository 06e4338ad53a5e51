/*
 * Converts between the room's C# values and Jint values in both directions. ToJs picks a shape by
 * the value's runtime type and recurses for nested values, such as the parts of a ray hit or a
 * transform. Any other type is handed to Jint's own wrapping. The reading side goes through
 * Number, Text and Flag, which return a fallback instead of throwing when a value is not an object
 * or a field has the wrong type, so ToFloat3, ToFloat4 and ToColor accept any script value. JSON
 * objects cross as JSON text in both directions.
 */
using System;
using System.Text.Json.Nodes;
using Jint;
using Jint.Native;
using Jint.Native.Json;
using Jint.Native.Object;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.HoloScript.Runtime.Data;

namespace Velletra.HoloScript.Runtime.Values
{
    /// <summary>
    /// Converts between the room's values and the JavaScript values scripts see: vectors are {x, y, z(, w)},
    /// colours {r, g, b, a}, property ids strings, JSON objects plain objects, transforms
    /// {position, rotation, scale} (rotation as Euler degrees, or a quaternion {x, y, z, w}).
    /// </summary>
    public static class JsConvert
    {
        /// <summary>An enum member's name as scripts spell it: "LeftHand" becomes "leftHand".</summary>
        public static string ToJsString(this Enum value)
        {
            var s = value.ToString();
            // Only the first character is lowered, so "HTTPMode" becomes "hTTPMode"; an empty name
            // is returned as is, because s[0] would throw on it.
            return s.Length == 0 ? s : char.ToLowerInvariant(s[0]) + s.Substring(1);
        }

        public static JsValue ToJs(Engine engine, object value)
        {
            switch (value)
            {
                case null:
                    return JsValue.Null;
                // A value that is already a JsValue passes through unchanged, so calling ToJs on a
                // converted result does not wrap it again.
                case JsValue js:
                    return js;
                case Float3 f3:
                    return Obj(engine, ("x", f3.X), ("y", f3.Y), ("z", f3.Z));
                case Float4 f4:
                    return Obj(engine, ("x", f4.X), ("y", f4.Y), ("z", f4.Z), ("w", f4.W));
                case Color4F c:
                    return Obj(engine, ("r", c.R), ("g", c.G), ("b", c.B), ("a", c.A));
                case PropertyId id:
                    // An empty id reaches scripts as null, not as an empty string.
                    return id.IsEmpty ? JsValue.Null : new JsString(id.ToString());
                case JsonObject json:
                    // The engine parses the object's JSON text, so scripts get a separate JS
                    // object; changing it does not change the JsonObject.
                    return new JsonParser(engine).Parse(json.ToJsonString());
                case TransformComplete t:
                    return TransformToJs(engine, t);
                case RayIntersection hit:
                    var o = new JsObject(engine);
                    o.Set("hitDistance", hit.hitDistance);
                    o.Set("hitNormal", ToJs(engine, hit.hitNormal));
                    o.Set("hitPosition", ToJs(engine, hit.hitPosition));
                    // Each field goes through ToJs, so an empty hit property id arrives as null.
                    o.Set("hitPropertyId", ToJs(engine, hit.hitPropertyId));
                    o.Set("pointerRayOrigin", ToJs(engine, hit.pointerRayOrigin));
                    o.Set("pointerRayVector", ToJs(engine, hit.pointerRayVector));
                    return o;
                default:
                    return JsValue.FromObject(engine, value);
            }
        }

        private static JsValue TransformToJs(Engine engine, TransformComplete t)
        {
            var o = new JsObject(engine);
            // A transform whose start data is neither of these two kinds becomes an empty object
            // with none of the three keys.
            switch (t.startData)
            {
                case TransformDataSRT srt:
                    o.Set("position", ToJs(engine, srt.translation));
                    o.Set("rotation", ToJs(engine, srt.euler));
                    o.Set("scale", ToJs(engine, srt.scale));
                    break;
                case TransformDataSQT sqt:
                    o.Set("position", ToJs(engine, sqt.translation));
                    o.Set("rotation", ToJs(engine, sqt.rotation));
                    o.Set("scale", ToJs(engine, sqt.scale));
                    break;
            }
            return o;
        }

        /// <summary>
        /// Values are stored as doubles, so float components are widened before a script sees them.
        /// </summary>
        private static JsObject Obj(Engine engine, params (string name, double value)[] fields)
        {
            var o = new JsObject(engine);
            foreach (var f in fields)
                o.Set(f.name, f.value);
            return o;
        }

        public static bool Has(JsValue v, string name)
        {
            return v is ObjectInstance o && o.HasProperty(name);
        }

        public static double Number(JsValue v, string name, double fallback = 0)
        {
            if (!(v is ObjectInstance o))
                return fallback;
            var f = o.Get(name);
            // Only a real number counts: a string such as "3", null or a missing field all give
            // the fallback.
            return f.IsNumber() ? f.AsNumber() : fallback;
        }

        public static string Text(JsValue v, string name)
        {
            if (!(v is ObjectInstance o))
                return null;
            var f = o.Get(name);
            // Any other value becomes text through ToString, so a number 3 gives "3" and true
            // gives "true".
            return f.IsNull() || f.IsUndefined() ? null : f.ToString();
        }

        public static bool? Flag(JsValue v, string name)
        {
            if (!(v is ObjectInstance o))
                return null;
            var f = o.Get(name);
            // Null means the field is absent or not a boolean, so callers can tell an unset flag
            // from false.
            return f.IsBoolean() ? f.AsBoolean() : (bool?)null;
        }

        public static Float3 ToFloat3(JsValue v)
        {
            // Missing components become 0: {x: 1} gives (1, 0, 0), and a non-object gives (0, 0,
            // 0).
            return new Float3((float)Number(v, "x"), (float)Number(v, "y"), (float)Number(v, "z"));
        }

        public static Float4 ToFloat4(JsValue v)
        {
            return new Float4((float)Number(v, "x"), (float)Number(v, "y"), (float)Number(v, "z"), (float)Number(v, "w"));
        }

        /// <summary>A colour; alpha defaults to 1.</summary>
        public static Color4F ToColor(JsValue v)
        {
            // {r: 1, g: 0.5, b: 0} gives an opaque colour, since a missing or non-numeric a falls
            // back to 1 while the other channels fall back to 0.
            return new Color4F((float)Number(v, "r"), (float)Number(v, "g"), (float)Number(v, "b"), (float)Number(v, "a", 1));
        }

        public static JsonObject ToJsonObject(Engine engine, JsValue v)
        {
            // Serialising with no replacer and no indent gives compact text; an array or a number
            // parses to a node that is not a JsonObject, so the as-cast yields null and the call
            // throws.
            var text = new JsonSerializer(engine).Serialize(v, JsValue.Undefined, JsValue.Undefined).ToString();
            return JsonNode.Parse(text) as JsonObject
                ?? throw new ArgumentException("A JSON property needs an object, got " + text);
        }
    }
}
