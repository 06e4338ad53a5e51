/*
 * A property whose value is a double. Synchronisation comes from its base class, and its editor
 * model uses scalar generator metadata.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>A synchronised number property (see <see cref="AProperty{T}"/>).</summary>
    public class ScalarProperty : AProperty<double>, IScalarProperty
    {
        public ScalarProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
        }

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            // Pairs the double value type with ScalarGeneratorMetadata for the editor.
            return GeneratorEditingModel<double, ScalarGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
