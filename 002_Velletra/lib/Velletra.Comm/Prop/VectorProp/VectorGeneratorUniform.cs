/*
 * Builds a four-component vector by copying one scalar generator's value into every component. It
 * also exposes that scalar as its only named part, so code that walks or rebuilds generator trees
 * can reach and replace it.
 */
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>A vector with the same number (from a scalar generator) in every component, such as a uniform scale.</summary>
    public class VectorGeneratorUniform : ICompositeGenerator, IGenerator<Float4>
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
                // The double is narrowed to float before copying, so any precision beyond float is
                // lost; a scalar of 0.5 gives (0.5, 0.5, 0.5, 0.5).
                var f = (float)v[0];
                return new Float4(f, f, f, f);
            });
        }

        public IReadOnlyList<KeyValuePair<string, IGenerator>> Parts => new[]
        {
            new KeyValuePair<string, IGenerator>("Value", Scalar),
        };

        public IGenerator WithParts(IReadOnlyList<IGenerator> parts)
        {
            // Only the first part is read, and a part that is not a double generator makes the
            // cast throw.
            return new VectorGeneratorUniform((IGenerator<double>)parts[0]);
        }
    }
}
