using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// A process task seen without its result type.
    /// </summary>
    public interface IProcessTask
    {
        string Name { get; }

        ProcessMessages Messages { get; }

        IReadonlySetting<ProcessTaskState> ProcessState { get; }
    }
}
