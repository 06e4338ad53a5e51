using Velletra.Base.Settings;

namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>Diagnostics of a text property: which generator assignment gives its value now.</summary>
    public interface IStringPropertyDiagnostics
    {
        IReadonlySetting<GeneratorAssignment<string>> LiveGeneratorAssignment { get; }
    }
}
