/*
 * A property holding a full transform. Synchronisation comes from its base class, and it adds a
 * typed view of its live generator and an editor model that uses transform generator metadata.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>A synchronised transform property (see <see cref="AProperty{T}"/>).</summary>
    public class TransformProperty : AProperty<TransformComplete>, ITransformProperty, ITransformPropertyDiagnostics
    {
        /// <summary>
        /// A view over the untyped live generator, created once in the constructor and exposed as
        /// LiveGenerator.
        /// </summary>
        private readonly IReadonlySetting<IGenerator<TransformComplete>> liveGenerator;

        public TransformProperty(PropertySetManager container, string identifier) : base(container, identifier)
        {
            // Translates the untyped live generator. A generator of another value type appears as
            // null in this view.
            liveGenerator = LiveGeneratorUntyped.Translating(g => g as IGenerator<TransformComplete>);
        }

        public IReadonlySetting<IGenerator<TransformComplete>> LiveGenerator => liveGenerator;

        public override GeneratorEditingModel EditingModelForProperty(GeneratorFactorySet factories)
        {
            return GeneratorEditingModel<TransformComplete, TransformGeneratorMetadata>.ForProperty(this, factories);
        }
    }
}
