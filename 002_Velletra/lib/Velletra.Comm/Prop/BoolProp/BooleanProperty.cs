/*
 * The bool specialisation of AProperty; the only thing it adds is the editing model.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.BoolProp
{
    /// <summary>A synchronised true/false value property (see <see cref="AProperty{T}"/>).</summary>
    public class BooleanProperty : AProperty<bool>, IBooleanProperty
    {
        public BooleanProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
        }

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            // The model is built for this property with bool generator metadata, taking its
            // choices from the given factory set.
            return GeneratorEditingModel<bool, BooleanGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
