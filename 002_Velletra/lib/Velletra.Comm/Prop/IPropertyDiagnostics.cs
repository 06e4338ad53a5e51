using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop
{
    /// <summary>Where a property's current value comes from, for the editor's override and error display.</summary>
    public interface IPropertyDiagnostics
    {
        IReadonlySetting<Exception> CurrentErrorState { get; }
        IReadonlySetting<int> CurrPriority { get; }
        IReadonlySetting<string> CurrAssignmentId { get; }
        IReadonlySetting<IGenerator> LiveGeneratorUntyped { get; }
    }
}
