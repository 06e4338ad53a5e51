/*
 * Binds the shared property machinery of AProperty to Float4 values and supplies the editor model
 * for them.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.VectorProp
{
    /// <summary>A synchronised four-component vector property (see <see cref="AProperty{T}"/>).</summary>
    public class VectorProperty : AProperty<Float4>, IVectorProperty
    {
        public VectorProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
        }

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            // The model is typed with VectorGeneratorMetadata, the type VectorPropertyMetadata
            // produces, so vector editor hints reach the generator editor.
            return GeneratorEditingModel<Float4, VectorGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
