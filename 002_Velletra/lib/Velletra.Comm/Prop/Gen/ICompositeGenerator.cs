using System.Collections.Generic;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>A generator made of part generators (a transform of position/rotation/scale vectors, a uniform vector of a scalar).</summary>
    public interface ICompositeGenerator : IGenerator
    {
        /// <summary>The parts with their display names, in order.</summary>
        IReadOnlyList<KeyValuePair<string, IGenerator>> Parts { get; }

        /// <summary>The same kind of generator made of <paramref name="parts"/> (same order and types as <see cref="Parts"/>).</summary>
        IGenerator WithParts(IReadOnlyList<IGenerator> parts);
    }
}
