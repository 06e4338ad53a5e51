/*
 * A composite transform generator whose eye, target and up parts are each vector generators.
 * Evaluate combines their live values into look-at transform data and drops each vector's fourth
 * component. Parts and WithParts let tools list the three parts and rebuild the generator with
 * replacements in the same fixed order.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform placed at one point looking at another, made of three vector generators (x, y, z used).</summary>
    public class TransformSetGeneratorLookat : ICompositeGenerator, IGenerator<TransformComplete>
    {
        public TransformSetGeneratorLookat(IGenerator<Float4> eye, IGenerator<Float4> lookAt, IGenerator<Float4> up)
        {
            Eye = eye;
            LookAt = lookAt;
            Up = up;
        }

        public IGenerator<Float4> Eye { get; }
        public IGenerator<Float4> LookAt { get; }
        public IGenerator<Float4> Up { get; }

        /// <summary>Constant generators giving <paramref name="data"/> (looking along +Z from the origin when null).</summary>
        public static TransformSetGeneratorLookat FromData(TransformDataLookAt data)
        {
            // A null argument falls back to a default look-at data object before the constants are
            // built.
            data = data ?? new TransformDataLookAt();
            return new TransformSetGeneratorLookat(Const(data.eye), Const(data.lookAt), Const(data.up));
        }

        private static IGenerator<Float4> Const(Float3 v)
        {
            // The fourth component is set to 0, and Evaluate ignores it.
            return new VectorProp.VectorGeneratorConst(new Float4(v.x, v.y, v.z, 0));
        }

        public ILiveGeneratorValue<TransformComplete> Evaluate(GeneratorContext context)
        {
            // The values arrive in the order of this array, so v[0] is the eye, v[1] the target
            // and v[2] the up vector.
            return LiveCombiner.Combine(context, new[] { Eye, LookAt, Up }, v => new TransformComplete
            {
                startData = new TransformDataLookAt
                {
                    eye = TransformSetGeneratorSrt.XYZ(v[0]),
                    lookAt = TransformSetGeneratorSrt.XYZ(v[1]),
                    up = TransformSetGeneratorSrt.XYZ(v[2]),
                }
            });
        }

        /// <summary>
        /// This order must match the indices that WithParts reads: eye, look-at, up.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, IGenerator>> Parts => new[]
        {
            new KeyValuePair<string, IGenerator>("Eye", Eye),
            new KeyValuePair<string, IGenerator>("Look At", LookAt),
            new KeyValuePair<string, IGenerator>("Up", Up),
        };

        public IGenerator WithParts(IReadOnlyList<IGenerator> parts)
        {
            // Each part must be a Float4 generator, because the casts throw for any other type. A
            // list with fewer than three entries throws on indexing.
            return new TransformSetGeneratorLookat((IGenerator<Float4>)parts[0], (IGenerator<Float4>)parts[1], (IGenerator<Float4>)parts[2]);
        }
    }
}
