using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>A vector with the same number (from a scalar generator) in every component, such as a uniform scale.</summary>
    public class VectorGeneratorUniform : IGenerator<Float4>
    {
        public VectorGeneratorUniform(IGenerator<double> scalar)
        {
            Scalar = scalar;
        }

        public IGenerator<double> Scalar { get; }

        public ILiveGeneratorValue<Float4> Evaluate(GeneratorContext context)
        {
            return LiveCombiner.Combine(context, new[] { Scalar }, v =>
            {
                var f = (float)v[0];
                return new Float4(f, f, f, f);
            });
        }
    }
}
