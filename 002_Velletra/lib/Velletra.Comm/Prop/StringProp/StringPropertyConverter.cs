using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>Turns text generators into the form they travel in inside operations, and back.</summary>
    public static class StringPropertyConverter
    {
        /// <summary>
        /// The operation form of <paramref name="generator"/>; <paramref name="rewrite"/> (may be null) is applied to every
        /// generator first, for instance to make references relative to a copied object.
        /// </summary>
        public static StringPropertyValue ToPb(this IGenerator<string> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<string> ?? generator;
            switch (generator?.Unwrap())
            {
                case StringGeneratorConst c:
                    return new StringPropertyValue { Constant = c.Value ?? "" };
                case StringGeneratorRef r:
                    return new StringPropertyValue { Ref = r.Ref.ToPb() };
                case StringGeneratorExpression e:
                    return new StringPropertyValue { Expr = e.JsFunction };
                default:
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries.</summary>
        public static IGenerator<string> FromPb(StringPropertyValue pb)
        {
            switch (pb?.ValueCase ?? StringPropertyValue.ValueOneofCase.None)
            {
                case StringPropertyValue.ValueOneofCase.Constant:
                    return new StringGeneratorConst(pb.Constant);
                case StringPropertyValue.ValueOneofCase.Ref:
                    return new StringGeneratorRef(pb.Ref.FromPb());
                case StringPropertyValue.ValueOneofCase.Expr:
                    return new StringGeneratorExpression(pb.Expr);
                default:
                    throw new ArgumentException("The text value in the operation is empty");
            }
        }
    }
}
