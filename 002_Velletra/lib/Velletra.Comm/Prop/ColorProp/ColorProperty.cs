/*
 * The colour version of the generic synchronised property. Its only behaviour of its own is to
 * build an editing model typed to Color4F values and colour generator metadata, started from the
 * property's live generator.
 */
using Velletra.Base.Math;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ColorProp
{
    /// <summary>A synchronised colour property (see <see cref="AProperty{T}"/>).</summary>
    public class ColorProperty : AProperty<Color4F>, IColorProperty
    {
        public ColorProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
        }

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            return GeneratorEditingModel<Color4F, ColorGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
