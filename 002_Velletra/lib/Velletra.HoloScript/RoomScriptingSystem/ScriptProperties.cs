/*
 * Translates between script values and room properties. Get reads a property's current value and
 * converts it with JsConvert. BuildSetOperation builds the constant-generator update operation
 * that ScriptApi posts. For an existing property, that property's own type decides how the value
 * is converted; only for a missing one does BuildByValue pick a type from the value.
 */
using System;
using Jint;
using Jint.Native;
using Jint.Runtime;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.HoloScript.Runtime.Values;
using static Velletra.Comm.Prop.JournalInterop.PropertyOperationHelpers;

namespace Velletra.HoloScript.RoomScriptingSystem
{
    /// <summary>
    /// Reads room properties for scripts and turns their writes into property operations. A write to a
    /// property that does not exist yet takes its type from the value: number, boolean, string, colour
    /// {r, g, b}, transform {position, rotation, scale}, vector {x, y, z, w}, else JSON.
    /// </summary>
    internal static class ScriptProperties
    {
        /// <summary>The property's value, or null when it has none (undefined, or its generator failed).</summary>
        public static JsValue Get(ScriptingSystem sys, PropertyId id)
        {
            // Missing properties and properties that do not expose IUntypedPropertyValue both read
            // as null.
            if (!(sys.PropertiesRoot.FindProperty(id) is IUntypedPropertyValue prop))
                return JsValue.Null;
            var value = prop.CurrentObject(out var error);
            return error != null ? JsValue.Null : JsConvert.ToJs(sys.Engine, value);
        }

        public static OpPropertyUpdateLive BuildSetOperation(ScriptingSystem sys, PropertyId id, JsValue v)
        {
            // The existing property's type wins over the value's shape, using JS conversions:
            // writing "5" to a scalar gives 5, and writing an object to a boolean gives true.
            switch (sys.PropertiesRoot.FindProperty(id))
            {
                case ScalarProperty _:
                    return BuildScalarPropertyOp(id, new ScalarGeneratorConst(TypeConverter.ToNumber(v)).ToPb());
                case BooleanProperty _:
                    return BuildBoolPropertyOp(id, new BooleanGeneratorConst(TypeConverter.ToBoolean(v)).ToPb());
                case StringProperty _:
                    // null stays null; any other value, including a number, is stored as its JS
                    // string form.
                    return BuildStringPropertyOp(id, new StringGeneratorConst(v.IsNull() ? null : TypeConverter.ToString(v)).ToPb());
                case ColorProperty _:
                    return BuildColorPropertyOp(id, new ColorGeneratorConst(JsConvert.ToColor(v)).ToPb());
                case VectorProperty _:
                    return BuildVectorPropertyOp(id, new VectorGeneratorConst(JsConvert.ToFloat4(v)).ToPb());
                case LinkProperty _:
                    // null or undefined sets the link to PropertyId.Empty; anything else is read
                    // as a path string.
                    return BuildLinkPropertyOp(id, new LinkGeneratorConst(v.IsNull() || v.IsUndefined() ? PropertyId.Empty : new PropertyId(TypeConverter.ToString(v))).ToPb());
                case JsonProperty _:
                    return BuildJsonPropertyOp(id, new JsonGeneratorConst(JsConvert.ToJsonObject(sys.Engine, v)).ToPb());
                case TransformProperty _:
                    return BuildTransformOp(id, v);
                // No property found means the property does not exist yet, so the value's shape
                // decides the type.
                case null:
                    return BuildByValue(sys, id, v);
                default:
                    // Existing properties of any other type are rejected with an
                    // ArgumentException.
                    throw new ArgumentException($"Scripts cannot write property {id}");
            }
        }

        private static OpPropertyUpdateLive BuildByValue(ScriptingSystem sys, PropertyId id, JsValue v)
        {
            // The checks run in order and the first match wins. Primitives come first, then colour
            // before vector, so {r, g, b, x, y} becomes a colour. An object with position becomes
            // a transform even if it also has x and y. {x: 1} alone has no y and falls through to
            // JSON, as do arrays and other objects.
            if (v.IsNumber())
                return BuildScalarPropertyOp(id, new ScalarGeneratorConst(v.AsNumber()).ToPb());
            if (v.IsBoolean())
                return BuildBoolPropertyOp(id, new BooleanGeneratorConst(v.AsBoolean()).ToPb());
            if (v.IsString())
                return BuildStringPropertyOp(id, new StringGeneratorConst(v.AsString()).ToPb());
            if (JsConvert.Has(v, "r") && JsConvert.Has(v, "g") && JsConvert.Has(v, "b"))
                return BuildColorPropertyOp(id, new ColorGeneratorConst(JsConvert.ToColor(v)).ToPb());
            if (JsConvert.Has(v, "position"))
                return BuildTransformOp(id, v);
            if (JsConvert.Has(v, "x") && JsConvert.Has(v, "y"))
                return BuildVectorPropertyOp(id, new VectorGeneratorConst(JsConvert.ToFloat4(v)).ToPb());
            if (v.IsObject())
                return BuildJsonPropertyOp(id, new JsonGeneratorConst(JsConvert.ToJsonObject(sys.Engine, v)).ToPb());
            // A value that matches none of the tests and is not an object throws.
            throw new ArgumentException($"Cannot write {v} to property {id}");
        }

        /// <summary>A constant transform: position, rotation as Euler degrees, scale (1 when left out).</summary>
        private static OpPropertyUpdateLive BuildTransformOp(PropertyId id, JsValue v)
        {
            // A non-object value gives position and rotation at the origin and a scale of one.
            var o = v.IsObject() ? v.AsObject() : null;
            var pos = o == null ? Float3.Origin : JsConvert.ToFloat3(o.Get("position"));
            var rot = o == null ? Float3.Origin : JsConvert.ToFloat3(o.Get("rotation"));
            // Only scale has an explicit default when its key is absent.
            var scale = o != null && JsConvert.Has(v, "scale") ? JsConvert.ToFloat3(o.Get("scale")) : Float3.Ones;
            return BuildTransformPropertyOp(id, BuildTransformSet(pos.ToPb(), rot.ToPb(), scale.ToPb()));
        }
    }
}
