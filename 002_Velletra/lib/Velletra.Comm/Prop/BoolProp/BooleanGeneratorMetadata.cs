/*
 * Generator metadata that carries the editing settings of a bool property.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.BoolProp
{
    public class BooleanGeneratorMetadata : GeneratorMetadata
    {
        public BooleanEditingMetadata Edit { get; set; }
    }
}
