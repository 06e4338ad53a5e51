using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>No transform of its own: the object stays where its content placed it (startData null).</summary>
    public class TransformSetGeneratorUseDefault : IGenerator<TransformComplete>
    {
        public ILiveGeneratorValue<TransformComplete> Evaluate(GeneratorContext context)
        {
            return new LiveGeneratorValue<TransformComplete>(Maybes.Of(new TransformComplete()));
        }
    }
}
