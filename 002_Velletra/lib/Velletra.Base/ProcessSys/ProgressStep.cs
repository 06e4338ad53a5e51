using Velletra.Base.Math;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// A named stage of a process, covering <see cref="Range"/> (0..1 by default) of its
    /// parent's progress.
    /// </summary>
    public class ProgressStep
    {
        public string Name { get; }
        public string Description { get; }
        public Span Range { get; }

        public ProgressStep(string name, string description) : this(name, description, Span.Unit)
        {
        }

        public ProgressStep(string name, string description, Span range)
        {
            Name = name;
            Description = description;
            Range = range;
        }

        public override string ToString() => $"{Name}: {Description} {Range}";
    }
}
