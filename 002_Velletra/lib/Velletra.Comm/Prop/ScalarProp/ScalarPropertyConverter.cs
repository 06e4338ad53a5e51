/*
 * Converts number generators to and from the ScalarPropertyValue message that operations carry.
 * ToPb optionally rewrites the generator, unwraps it and maps a constant, reference, expression or
 * playback clock to the matching case of the message. FromPb maps each case back to a new
 * generator. Any other generator kind, or an empty message, throws instead of producing a value.
 */
using System;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>Turns number generators into the form they travel in inside operations, and back.</summary>
    public static class ScalarPropertyConverter
    {
        /// <summary>
        /// The operation form of <paramref name="generator"/>; <paramref name="rewrite"/> (may be null) is applied to every
        /// generator first, for instance to make references relative to a copied object.
        /// </summary>
        public static ScalarPropertyValue ToPb(this IGenerator<double> generator, Func<IGenerator, IGenerator> rewrite = null)
        {
            // If the rewrite returns null or something that is not a number generator, the
            // original generator is kept.
            if (rewrite != null && generator != null)
                generator = rewrite(generator) as IGenerator<double> ?? generator;
            switch (generator?.Unwrap())
            {
                case ScalarGeneratorConst c:
                    // The constant is narrowed to float, so a double such as 0.1 comes back from
                    // FromPb as about 0.10000000149.
                    return new ScalarPropertyValue { Constant = (float)c.Value };
                case ScalarGeneratorRef r:
                    return new ScalarPropertyValue { Ref = r.Ref.ToPb() };
                case ScalarGeneratorExpression e:
                    return new ScalarPropertyValue { Expr = e.JsFunction };
                case ScalarGeneratorPlaybackBasic p:
                    // StartTimeUtc is not part of the message, so a clock rebuilt by FromPb has
                    // none until something sets it.
                    return new ScalarPropertyValue { PlaybackBasic = new ScalarPlaybackBasic { Playing = p.Playing, Time = p.Time, Speed = p.SpeedWhilePlaying } };
                default:
                    // A null generator also lands here, because a switch on null matches none of
                    // the type patterns.
                    throw new NotSupportedException($"A {generator?.GetType().Name ?? "missing generator"} cannot be sent to other clients");
            }
        }

        /// <summary>The generator an operation carries.</summary>
        public static IGenerator<double> FromPb(ScalarPropertyValue pb)
        {
            // A null message is treated as an empty one and reaches the throwing default.
            switch (pb?.ValueCase ?? ScalarPropertyValue.ValueOneofCase.None)
            {
                case ScalarPropertyValue.ValueOneofCase.Constant:
                    return new ScalarGeneratorConst(pb.Constant);
                case ScalarPropertyValue.ValueOneofCase.Ref:
                    return new ScalarGeneratorRef(pb.Ref.FromPb());
                case ScalarPropertyValue.ValueOneofCase.Expr:
                    return new ScalarGeneratorExpression(pb.Expr);
                case ScalarPropertyValue.ValueOneofCase.PlaybackBasic:
                    return new ScalarGeneratorPlaybackBasic(pb.PlaybackBasic.Playing, pb.PlaybackBasic.Time, pb.PlaybackBasic.Speed);
                default:
                    throw new ArgumentException("The number value in the operation is empty");
            }
        }
    }
}
