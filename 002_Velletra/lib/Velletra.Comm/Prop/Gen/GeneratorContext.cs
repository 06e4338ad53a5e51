namespace Velletra.Comm.Prop.Gen
{
    /// <summary>Where a generator runs: the property container that relative references start from.</summary>
    public class GeneratorContext
    {
        public GeneratorContext(PropertySetManager container, GeneratorContextOptionals optionals = null)
        {
            Container = container;
            Optionals = optionals ?? new GeneratorContextOptionals();
        }

        public PropertySetManager Container { get; }
        public GeneratorContextOptionals Optionals { get; }
    }
}
