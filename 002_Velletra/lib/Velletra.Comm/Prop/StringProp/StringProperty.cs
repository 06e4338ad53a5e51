/*
 * A property whose value is a string. Synchronisation comes from its base class, and its editor
 * model uses string generator metadata.
 */
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>A synchronised text property (see <see cref="AProperty{T}"/>).</summary>
    public class StringProperty : AProperty<string>, IStringProperty, IStringPropertyDiagnostics
    {
        public StringProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
        }

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            // Pairs the string value type with StringGeneratorMetadata for the editor.
            return GeneratorEditingModel<string, StringGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
