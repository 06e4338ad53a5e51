/*
 * A composite transform generator that combines three vector generators into position, Euler-angle
 * and scale data, keeping only x, y and z of each. It also provides the shared XYZ helper used by
 * the look-at and quaternion generators. Parts and WithParts expose and rebuild the three parts in
 * one fixed order.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform made of three vector generators: position, Euler rotation (degrees) and scale (x, y, z used).</summary>
    public class TransformSetGeneratorSrt : ICompositeGenerator, IGenerator<TransformComplete>
    {
        public TransformSetGeneratorSrt(IGenerator<Float4> translation, IGenerator<Float4> rotationEuler, IGenerator<Float4> scale)
        {
            Translation = translation;
            RotationEuler = rotationEuler;
            Scale = scale;
        }

        public IGenerator<Float4> Translation { get; }
        public IGenerator<Float4> RotationEuler { get; }
        public IGenerator<Float4> Scale { get; }

        public ILiveGeneratorValue<TransformComplete> Evaluate(GeneratorContext context)
        {
            // The values arrive in the order of this array, so v[0] is position, v[1] the Euler
            // angles and v[2] the scale.
            return LiveCombiner.Combine(context, new[] { Translation, RotationEuler, Scale },
                v => new TransformComplete { startData = new TransformDataSRT(XYZ(v[0]), XYZ(v[1]), XYZ(v[2])) });
        }

        /// <summary>
        /// Drops w. For example, (1, 2, 3, 9) becomes (1, 2, 3).
        /// </summary>
        internal static Float3 XYZ(Float4 f)
        {
            return new Float3(f.x, f.y, f.z);
        }

        public IReadOnlyList<KeyValuePair<string, IGenerator>> Parts => new[]
        {
            new KeyValuePair<string, IGenerator>("Position", Translation),
            new KeyValuePair<string, IGenerator>("Rotation", RotationEuler),
            new KeyValuePair<string, IGenerator>("Scale", Scale),
        };

        public IGenerator WithParts(IReadOnlyList<IGenerator> parts)
        {
            // The list order must be position, rotation, scale, matching Parts. Any other
            // generator type fails the cast.
            return new TransformSetGeneratorSrt((IGenerator<Float4>)parts[0], (IGenerator<Float4>)parts[1], (IGenerator<Float4>)parts[2]);
        }
    }
}
