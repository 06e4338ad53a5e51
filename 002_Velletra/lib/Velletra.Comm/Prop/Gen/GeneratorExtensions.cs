/*
 * Strips wrapper layers to reach the concrete generator kind underneath.
 */
namespace Velletra.Comm.Prop.Gen
{
    public static class GeneratorExtensions
    {
        /// <summary>The innermost generator, with every <see cref="IWrappedGenerator"/> layer removed.</summary>
        public static IGenerator<T> Unwrap<T>(this IGenerator<T> generator)
        {
            IGenerator g = generator;
            // Descends only into inner generators of type T, so the cast cannot fail; a null input
            // returns null.
            while (g is IWrappedGenerator w && w.InternalGenerator is IGenerator<T>)
                g = w.InternalGenerator;
            return (IGenerator<T>)g;
        }
    }
}
