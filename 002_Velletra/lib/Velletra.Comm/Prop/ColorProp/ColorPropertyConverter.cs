using System;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ColorProp
{
    /// <summary>Turns colour generators into the form they travel in inside operations, and back.</summary>
    public static class ColorPropertyConverter
    {
        /// <summary>
        /// The operation form of <paramref name="generator"/>; <paramref name="rewrite"/> (may be null) is applied to every
        /// generator first, for instance to make references relative to a copied object.
        /// </summary>
        public static ColorPropertyValue ToPb(this IGenerator<Color4F> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<Color4F> ?? generator;
            switch (generator?.Unwrap())
            {
                case ColorGeneratorConst c:
                    return new ColorPropertyValue { Constant = c.Value.ToPb() };
                case ColorGeneratorRef r:
                    return new ColorPropertyValue { Ref = r.Ref.ToPb() };
                case ColorGeneratorExpression e:
                    return new ColorPropertyValue { Expr = e.JsFunction };
                default:
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries.</summary>
        public static IGenerator<Color4F> FromPb(ColorPropertyValue pb)
        {
            switch (pb?.ValueCase ?? ColorPropertyValue.ValueOneofCase.None)
            {
                case ColorPropertyValue.ValueOneofCase.Constant:
                    return new ColorGeneratorConst(pb.Constant.FromPb());
                case ColorPropertyValue.ValueOneofCase.Ref:
                    return new ColorGeneratorRef(pb.Ref.FromPb());
                case ColorPropertyValue.ValueOneofCase.Expr:
                    return new ColorGeneratorExpression(pb.Expr);
                default:
                    throw new ArgumentException("The colour value in the operation is empty");
            }
        }
    }
}
