using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.BoolProp
{
    /// <summary>Turns true/false generators into the form they travel in inside operations, and back.</summary>
    public static class BooleanPropertyConverter
    {
        /// <summary>
        /// The operation form of <paramref name="generator"/>; <paramref name="rewrite"/> (may be null) is applied to every
        /// generator first, for instance to make references relative to a copied object.
        /// </summary>
        public static BooleanPropertyValue ToPb(this IGenerator<bool> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<bool> ?? generator;
            switch (generator?.Unwrap())
            {
                case BooleanGeneratorConst c:
                    return new BooleanPropertyValue { Constant = c.Value };
                case BooleanGeneratorRef r:
                    return new BooleanPropertyValue { Ref = r.Ref.ToPb() };
                case BooleanGeneratorExpression e:
                    return new BooleanPropertyValue { Expr = e.JsFunction };
                default:
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries.</summary>
        public static IGenerator<bool> FromPb(BooleanPropertyValue pb)
        {
            switch (pb?.ValueCase ?? BooleanPropertyValue.ValueOneofCase.None)
            {
                case BooleanPropertyValue.ValueOneofCase.Constant:
                    return new BooleanGeneratorConst(pb.Constant);
                case BooleanPropertyValue.ValueOneofCase.Ref:
                    return new BooleanGeneratorRef(pb.Ref.FromPb());
                case BooleanPropertyValue.ValueOneofCase.Expr:
                    return new BooleanGeneratorExpression(pb.Expr);
                default:
                    throw new ArgumentException("The true/false value in the operation is empty");
            }
        }
    }
}
