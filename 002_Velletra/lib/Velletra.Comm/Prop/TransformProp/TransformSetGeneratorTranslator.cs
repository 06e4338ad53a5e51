/*
 * Converts transform generators to and from the TransformSet message that operations carry,
 * handing each vector part to VectorPropertyConverter. ToPb maps each supported generator kind to
 * one case of the message's oneof. FromPb builds the matching generator and fills absent parts
 * with identity defaults. ToConstGenerator turns a plain transform value into constant generators
 * so that it can travel the same way. Generator kinds with no message case throw an exception.
 */
using System;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.VectorProp;
using Float4 = Velletra.Base.Math.Float4;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>Turns transform generators into the TransformSet they travel in inside operations, and back.</summary>
    public static class TransformSetGeneratorTranslator
    {
        /// <summary>The operation form of <paramref name="generator"/>, <paramref name="rewrite"/> (may be null) applied to every generator first.</summary>
        public static TransformSet ToPb(this IGenerator<TransformComplete> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            // The rewrite hook may replace the top-level generator. A result that is not a
            // transform generator is ignored, and the original is kept. The same hook is then
            // passed on to every vector part.
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<TransformComplete> ?? generator;
            // Matching is done on the unwrapped generator. A null generator matches no case and
            // throws in the default branch.
            switch (generator?.Unwrap())
            {
                case TransformSetGeneratorSrt srt:
                    return new TransformSet
                    {
                        Srt = new TransformSetSRT
                        {
                            TransformPos = VectorPropertyConverter.ToPb(srt.Translation, rewrite),
                            RotationEuler = VectorPropertyConverter.ToPb(srt.RotationEuler, rewrite),
                            Scale = VectorPropertyConverter.ToPb(srt.Scale, rewrite),
                        }
                    };
                case TransformSetGeneratorLookat la:
                    return new TransformSet
                    {
                        Lookat = new TransformSetLookat
                        {
                            From = VectorPropertyConverter.ToPb(la.Eye, rewrite),
                            To = VectorPropertyConverter.ToPb(la.LookAt, rewrite),
                            Up = VectorPropertyConverter.ToPb(la.Up, rewrite),
                        }
                    };
                case TransformSetGeneratorSqt sqt:
                    return new TransformSet
                    {
                        Sqt = new TransformSetSQT
                        {
                            Translation = VectorPropertyConverter.ToPb(sqt.Translation, rewrite),
                            Rotation = VectorPropertyConverter.ToPb(sqt.Rotation, rewrite),
                            Scale = VectorPropertyConverter.ToPb(sqt.Scale, rewrite),
                        }
                    };
                case TransformSetGeneratorRef r:
                    return new TransformSet { Ref = r.Ref.ToPb() };
                // Expressions travel as their JavaScript source, not as evaluated values.
                case TransformSetGeneratorExpression e:
                    return new TransformSet { Expr = e.JsFunction };
                // UseSource and UseDefault carry no data; the empty message only marks which case
                // applies.
                case TransformSetGeneratorUseSource _:
                    return new TransformSet { UseSource = new TransformSetUseSource() };
                case TransformSetGeneratorUseDefault _:
                    return new TransformSet { UseDefault = new TransformSetUseDefault() };
                default:
                    // Any kind not listed here has no message form, so the caller gets an
                    // exception that names the type.
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries. Missing SRT parts are the identity (origin, no rotation, scale 1).</summary>
        public static IGenerator<TransformComplete> FromPb(TransformSet pb)
        {
            // A null message counts as the None case and reaches the empty-transform exception.
            switch (pb?.ValueCase ?? TransformSet.ValueOneofCase.None)
            {
                case TransformSet.ValueOneofCase.Srt:
                    // Missing position and rotation become all zeros and a missing scale becomes
                    // all ones, so an empty SRT is the identity.
                    return new TransformSetGeneratorSrt(Part(pb.Srt.TransformPos, 0), Part(pb.Srt.RotationEuler, 0), Part(pb.Srt.Scale, 1));
                case TransformSet.ValueOneofCase.Lookat:
                    // Only a null up becomes (0, 1, 0, 0). An up that is present but has no value
                    // case still gets zeros through Part.
                    return new TransformSetGeneratorLookat(Part(pb.Lookat.From, 0), Part(pb.Lookat.To, 0), pb.Lookat.Up == null ? new VectorGeneratorConst(new Float4(0, 1, 0, 0)) : Part(pb.Lookat.Up, 0));
                case TransformSet.ValueOneofCase.Sqt:
                    // Likewise, only a null rotation becomes the identity quaternion (0, 0, 0, 1).
                    // A present but empty one gets zeros.
                    return new TransformSetGeneratorSqt(Part(pb.Sqt.Translation, 0), pb.Sqt.Rotation == null ? new VectorGeneratorConst(new Float4(0, 0, 0, 1)) : Part(pb.Sqt.Rotation, 0), Part(pb.Sqt.Scale, 1));
                case TransformSet.ValueOneofCase.Ref:
                    return new TransformSetGeneratorRef(pb.Ref.FromPb());
                case TransformSet.ValueOneofCase.Expr:
                    return new TransformSetGeneratorExpression(pb.Expr);
                case TransformSet.ValueOneofCase.UseSource:
                    return new TransformSetGeneratorUseSource();
                case TransformSet.ValueOneofCase.UseDefault:
                    return new TransformSetGeneratorUseDefault();
                default:
                    throw new ArgumentException("The transform in the operation is empty");
            }
        }

        private static IGenerator<Float4> Part(VectorPropertyValue pb, float fallback)
        {
            // A null or valueless part becomes a constant with the fallback in all four
            // components, so fallback 1 gives (1, 1, 1, 1).
            if (pb == null || pb.ValueCase == VectorPropertyValue.ValueOneofCase.None)
                return new VectorGeneratorConst(new Float4(fallback, fallback, fallback, fallback));
            return VectorPropertyConverter.FromPb(pb);
        }

        /// <summary>Constant generators that give <paramref name="value"/>; no data gives the "use default" generator.</summary>
        public static IGenerator<TransformComplete> ToConstGenerator(TransformComplete value)
        {
            // Each transform data kind maps to the matching composite of constants. A null value,
            // or a data kind not listed, gives UseDefault instead of an error.
            switch (value?.startData)
            {
                case TransformDataSRT srt:
                    return new TransformSetGeneratorSrt(Const(srt.translation), Const(srt.euler), Const(srt.scale));
                case TransformDataLookAt la:
                    return TransformSetGeneratorLookat.FromData(la);
                case TransformDataSQT sqt:
                    // The quaternion keeps all four components, while position and scale get w = 0
                    // from Const.
                    return new TransformSetGeneratorSqt(Const(sqt.translation), new VectorGeneratorConst(sqt.rotation), Const(sqt.scale));
                default:
                    return new TransformSetGeneratorUseDefault();
            }
        }

        private static IGenerator<Float4> Const(Float3 v)
        {
            return new VectorGeneratorConst(new Float4(v.x, v.y, v.z, 0));
        }
    }
}
