/*
 * Generator metadata for number properties, which adds their editing settings.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ScalarProp
{
    public class ScalarGeneratorMetadata : GeneratorMetadata
    {
        public ScalarEditingMetadata Edit { get; set; }
    }
}
