/*
 * A composite transform generator that combines position, rotation and scale vector generators
 * into translation-quaternion-scale data. The rotation keeps all four components, while position
 * and scale drop the fourth. Parts and WithParts expose the three parts and rebuild the generator
 * in this fixed order.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform made of a position, a rotation quaternion (x, y, z, w) and a scale generator.</summary>
    public class TransformSetGeneratorSqt : ICompositeGenerator, IGenerator<TransformComplete>
    {
        public TransformSetGeneratorSqt(IGenerator<Float4> translation, IGenerator<Float4> rotation, IGenerator<Float4> scale)
        {
            Translation = translation;
            Rotation = rotation;
            Scale = scale;
        }

        public IGenerator<Float4> Translation { get; }
        /// <summary>
        /// Read as quaternion x, y, z, w, so an identity rotation is (0, 0, 0, 1) rather than all
        /// zeros.
        /// </summary>
        public IGenerator<Float4> Rotation { get; }
        public IGenerator<Float4> Scale { get; }

        public ILiveGeneratorValue<TransformComplete> Evaluate(GeneratorContext context)
        {
            return LiveCombiner.Combine(context, new[] { Translation, Rotation, Scale }, v => new TransformComplete
            {
                startData = new TransformDataSQT { translation = TransformSetGeneratorSrt.XYZ(v[0]), rotation = v[1], scale = TransformSetGeneratorSrt.XYZ(v[2]) }
            });
        }

        public IReadOnlyList<KeyValuePair<string, IGenerator>> Parts => new[]
        {
            new KeyValuePair<string, IGenerator>("Position", Translation),
            new KeyValuePair<string, IGenerator>("Rotation", Rotation),
            new KeyValuePair<string, IGenerator>("Scale", Scale),
        };

        public IGenerator WithParts(IReadOnlyList<IGenerator> parts)
        {
            // The list order must be position, rotation, scale, matching Parts. A generator that
            // is not a vector generator fails the cast.
            return new TransformSetGeneratorSqt((IGenerator<Float4>)parts[0], (IGenerator<Float4>)parts[1], (IGenerator<Float4>)parts[2]);
        }
    }
}
