namespace Velletra.Comm.Prop.Gen
{
    /// <summary>
    /// A recipe for a property's value: a constant, a reference to another property, a JS expression,
    /// a playback clock... Generators are immutable; an edit replaces the generator.
    /// </summary>
    public interface IGenerator
    {
    }

    /// <summary>A generator of values of type <typeparamref name="T"/>.</summary>
    public interface IGenerator<T> : IGenerator
    {
        /// <summary>Starts producing values in <paramref name="context"/>; dispose the result to stop.</summary>
        ILiveGeneratorValue<T> Evaluate(GeneratorContext context);
    }
}
