using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop
{
    /// <summary>One generator assigned to a property under an id and a priority.</summary>
    public class GeneratorAssignment<T>
    {
        public GeneratorAssignment(string identifier, int priority, IGenerator<T> data, long order)
        {
            this.identifier = identifier;
            this.priority = priority;
            this.data = data;
            this.order = order;
        }

        public readonly string identifier;
        public readonly int priority;
        public readonly IGenerator<T> data;

        /// <summary>When it was made, relative to the other assignments: the later wins a priority tie.</summary>
        public readonly long order;
    }
}
