/*
 * Converts vector generators to and from the form they take inside operations. ToPb first lets an
 * optional rewrite replace the generator, then maps each of four generator kinds to one case of
 * the message. The uniform case hands its inner scalar generator to the scalar converter, along
 * with the same rewrite. FromPb reverses this by switching on which case the message has set. Any
 * other generator kind, a null generator, or a null or empty message throws.
 */
using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;
using Float4 = Velletra.Base.Math.Float4;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>Turns vector generators into the form they travel in inside operations, and back.</summary>
    public static class VectorPropertyConverter
    {
        /// <summary>
        /// The operation form of <paramref name="generator"/>; <paramref name="rewrite"/> (may be null) is applied to every
        /// generator first, for instance to make references relative to a copied object.
        /// </summary>
        public static VectorPropertyValue ToPb(this IGenerator<Float4> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            // If the rewrite returns null or something that is not a vector generator, the
            // original generator is kept.
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<Float4> ?? generator;
            // A null generator reaches the default branch, so the exception names it "missing
            // generator".
            switch (generator?.Unwrap())
            {
                case VectorGeneratorConst c:
                    return new VectorPropertyValue { Constant = c.Value.ToPb() };
                case VectorGeneratorRef r:
                    return new VectorPropertyValue { Ref = r.Ref.ToPb() };
                case VectorGeneratorExpression e:
                    return new VectorPropertyValue { Expr = e.JsFunction };
                case VectorGeneratorUniform u:
                    // The rewrite is passed down so references inside the uniform's scalar
                    // generator are rewritten too.
                    return new VectorPropertyValue { Uniform = ScalarPropertyConverter.ToPb(u.Scalar, rewrite) };
                default:
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries.</summary>
        public static IGenerator<Float4> FromPb(VectorPropertyValue pb)
        {
            // A null message counts as having no case set, so it throws the ArgumentException
            // below instead of a NullReferenceException.
            switch (pb?.ValueCase ?? VectorPropertyValue.ValueOneofCase.None)
            {
                case VectorPropertyValue.ValueOneofCase.Constant:
                    return new VectorGeneratorConst(pb.Constant.FromPb());
                case VectorPropertyValue.ValueOneofCase.Ref:
                    return new VectorGeneratorRef(pb.Ref.FromPb());
                case VectorPropertyValue.ValueOneofCase.Expr:
                    return new VectorGeneratorExpression(pb.Expr);
                case VectorPropertyValue.ValueOneofCase.Uniform:
                    return new VectorGeneratorUniform(ScalarPropertyConverter.FromPb(pb.Uniform));
                default:
                    throw new ArgumentException("The vector value in the operation is empty");
            }
        }
    }
}
