using System;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>
    /// The engine object's own transform, read when the generator starts: the object, not the property,
    /// is the authority while this generator is live.
    /// </summary>
    public class TransformSetGeneratorUseSource : IGenerator<TransformComplete>
    {
        public ILiveGeneratorValue<TransformComplete> Evaluate(GeneratorContext context)
        {
            var src = context.Optionals?.TransformSrc;
            if (src == null)
                return new LiveGeneratorValue<TransformComplete>(Maybes.Fail<TransformComplete>(new InvalidOperationException("This property has no transform source")));
            return new LiveGeneratorValue<TransformComplete>(Maybes.Of(src.SourceDataTransform));
        }
    }
}
