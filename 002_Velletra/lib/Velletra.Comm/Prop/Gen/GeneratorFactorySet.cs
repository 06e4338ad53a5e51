/*
 * Registry of generator kinds. Each kind is a GeneratorFactory keyed by value type and id, and it
 * records the generator type it makes and how to make one from a seed value. Default holds every
 * standard kind. Lookups find a kind by value type and id, or by a generator's exact runtime type,
 * each under a lock on the list. Editing models use the registry to switch a property's generator
 * and to name its current kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>The generator kinds a property editor offers, per value type.</summary>
    public class GeneratorFactorySet
    {
        /// <summary>
        /// Lookups read under a lock on this list; CreateStandard adds without one because its set
        /// is still a local.
        /// </summary>
        private readonly List<GeneratorFactory> factories = new List<GeneratorFactory>();

        /// <summary>The set with every standard generator kind.</summary>
        public static readonly GeneratorFactorySet Default = CreateStandard();

        /// <summary>Raised when the offered kinds change.</summary>
        public event Action FactoriesChanged;

        public IReadOnlyList<GeneratorFactory> FactoriesFor(Type valueType)
        {
            lock (factories)
                return factories.Where(f => f.ValueType == valueType).ToList();
        }

        /// <summary>The kind <paramref name="generator"/> belongs to, or null for a kind the set does not know.</summary>
        public GeneratorFactory FactoryOf(IGenerator generator)
        {
            if (generator == null)
                return null;
            var type = generator.GetType();
            lock (factories)
                return factories.FirstOrDefault(f => f.GeneratorType == type);
        }

        public GeneratorFactory Find(Type valueType, string id)
        {
            lock (factories)
                return factories.FirstOrDefault(f => f.ValueType == valueType && f.Id == id);
        }

        /// <summary>Describes a generator's kind for display.</summary>
        public GeneratorMetadata MetadataForGeneratorType(IGenerator generator)
        {
            var f = FactoryOf(generator);
            // Only the display name is filled in.
            return f == null ? null : new GeneratorMetadata { Name = f.Name };
        }

        private void Add<T, TGen>(string id, string name, Func<T, IGenerator<T>> create) where TGen : IGenerator<T>
        {
            // The stored delegate takes an object. A seed of another type, or null, becomes
            // default(T), so a double factory given a string seed creates from 0.
            factories.Add(new GeneratorFactory(id, name, typeof(T), typeof(TGen), v => create(v is T t ? t : default)));
        }

        private static GeneratorFactorySet CreateStandard()
        {
            var s = new GeneratorFactorySet();
            // Each value type gets Const, Ref and Expression kinds. The Ref kinds start with an
            // empty reference and ignore the seed.
            s.Add<double, ScalarGeneratorConst>("Const", "Value", v => new ScalarGeneratorConst(v));
            s.Add<double, ScalarGeneratorRef>("Ref", "Reference", v => new ScalarGeneratorRef(PropertyId.Empty));
            // Invariant culture keeps a dot as the decimal separator in the script text, so 1.5
            // stays 1.5 whatever the current locale.
            s.Add<double, ScalarGeneratorExpression>("Expression", "Expression", v => new ScalarGeneratorExpression(v.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            s.Add<double, ScalarGeneratorPlaybackBasic>("PlaybackBasic", "Playback", v => new ScalarGeneratorPlaybackBasic(false, v, 1));
            s.Add<bool, BooleanGeneratorConst>("Const", "Value", v => new BooleanGeneratorConst(v));
            s.Add<bool, BooleanGeneratorRef>("Ref", "Reference", v => new BooleanGeneratorRef(PropertyId.Empty));
            // A bool seed becomes the script literal true or false.
            s.Add<bool, BooleanGeneratorExpression>("Expression", "Expression", v => new BooleanGeneratorExpression(v ? "true" : "false"));
            s.Add<Color4F, ColorGeneratorConst>("Const", "Value", v => new ColorGeneratorConst(v));
            s.Add<Color4F, ColorGeneratorRef>("Ref", "Reference", v => new ColorGeneratorRef(PropertyId.Empty));
            // The parentheses make the script an object expression rather than a block statement;
            // for example, opaque red gives ({r:1,g:0,b:0,a:1}).
            s.Add<Color4F, ColorGeneratorExpression>("Expression", "Expression", v => new ColorGeneratorExpression($"({{r:{Js(v.r)},g:{Js(v.g)},b:{Js(v.b)},a:{Js(v.a)}}})"));
            s.Add<Float4, VectorGeneratorConst>("Const", "Value", v => new VectorGeneratorConst(v));
            s.Add<Float4, VectorGeneratorRef>("Ref", "Reference", v => new VectorGeneratorRef(PropertyId.Empty));
            s.Add<Float4, VectorGeneratorExpression>("Expression", "Expression", v => new VectorGeneratorExpression($"({{x:{Js(v.x)},y:{Js(v.y)},z:{Js(v.z)},w:{Js(v.w)}}})"));
            // Null strings are seeded as empty strings.
            s.Add<string, StringGeneratorConst>("Const", "Value", v => new StringGeneratorConst(v ?? ""));
            s.Add<string, StringGeneratorRef>("Ref", "Reference", v => new StringGeneratorRef(PropertyId.Empty));
            // JSON serialisation turns the seed into a quoted, escaped string literal that
            // JavaScript accepts, so hi becomes the script "hi".
            s.Add<string, StringGeneratorExpression>("Expression", "Expression", v => new StringGeneratorExpression(System.Text.Json.JsonSerializer.Serialize(v ?? "")));
            s.Add<PropertyId, LinkGeneratorConst>("Const", "Value", v => new LinkGeneratorConst(v ?? PropertyId.Empty));
            s.Add<PropertyId, LinkGeneratorRef>("Ref", "Reference", v => new LinkGeneratorRef(PropertyId.Empty));
            s.Add<PropertyId, LinkGeneratorExpression>("Expression", "Expression", v => new LinkGeneratorExpression(System.Text.Json.JsonSerializer.Serialize((v ?? PropertyId.Empty).ToString())));
            s.Add<System.Text.Json.Nodes.JsonObject, JsonGeneratorConst>("Const", "Value", v => new JsonGeneratorConst(v));
            s.Add<System.Text.Json.Nodes.JsonObject, JsonGeneratorRef>("Ref", "Reference", v => new JsonGeneratorRef(PropertyId.Empty));
            // A null object seeds the script ({}).
            s.Add<System.Text.Json.Nodes.JsonObject, JsonGeneratorExpression>("Expression", "Expression", v => new JsonGeneratorExpression("(" + (v?.ToJsonString() ?? "{}") + ")"));
            // The transform kinds first convert the seed into their own form; a null seed goes
            // through as null.
            s.Add<TransformComplete, TransformSetGeneratorSrt>("Srt", "Position, Rotation, Scale", v => TransformSetGeneratorTranslator.ToConstGenerator(v == null ? null : new TransformComplete { startData = v.CompleteToSrt() }));
            s.Add<TransformComplete, TransformSetGeneratorLookat>("Lookat", "Look At", v => TransformSetGeneratorLookat.FromData(v == null ? null : TransformCompleteConverters.CompleteToLookAt(v)));
            s.Add<TransformComplete, TransformSetGeneratorRef>("Ref", "Reference", v => new TransformSetGeneratorRef(PropertyId.Empty));
            // The expression kind ignores the seed and starts from zero position and rotation with
            // unit scale.
            s.Add<TransformComplete, TransformSetGeneratorExpression>("Expression", "Expression", v => new TransformSetGeneratorExpression("({pos:{x:0,y:0,z:0},rot:{x:0,y:0,z:0},scale:{x:1,y:1,z:1}})"));
            // These last two kinds also ignore the seed.
            s.Add<TransformComplete, TransformSetGeneratorUseDefault>("UseDefault", "Default", v => new TransformSetGeneratorUseDefault());
            s.Add<TransformComplete, TransformSetGeneratorUseSource>("UseSource", "From Object", v => new TransformSetGeneratorUseSource());
            return s;
        }

        private static string Js(float f)
        {
            // The round-trip format with invariant culture gives a literal that parses back to the
            // same float, so 0.1f gives 0.1.
            return f.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
