using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A transform made of three vector generators: position, Euler rotation (degrees) and scale (x, y, z used).</summary>
    public class TransformSetGeneratorSrt : IGenerator<TransformComplete>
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
            return LiveCombiner.Combine(context, new[] { Translation, RotationEuler, Scale },
                v => new TransformComplete { startData = new TransformDataSRT(XYZ(v[0]), XYZ(v[1]), XYZ(v[2])) });
        }

        internal static Float3 XYZ(Float4 f)
        {
            return new Float3(f.x, f.y, f.z);
        }
    }
}
