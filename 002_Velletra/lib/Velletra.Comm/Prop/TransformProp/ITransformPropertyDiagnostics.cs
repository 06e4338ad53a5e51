using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.TransformProp
{
    public interface ITransformPropertyDiagnostics
    {
        /// <summary>The generator giving the transform now (UseSource means the engine object is the authority).</summary>
        IReadonlySetting<IGenerator<TransformComplete>> LiveGenerator { get; }
    }
}
