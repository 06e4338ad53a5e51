using Velletra.Comm.Prop.TransformProp;

namespace Velletra.Comm.Prop.Gen
{
    /// <summary>Extra inputs some generators need, given when a property is defined.</summary>
    public class GeneratorContextOptionals
    {
        /// <summary>Where "use source" transform generators read the live engine transform.</summary>
        public ITransformSource TransformSrc { get; set; }
    }
}
