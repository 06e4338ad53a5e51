using System.Threading.Tasks;
using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// A holder's claim on a process task. Release it when the result is no longer wanted: a
    /// task whose handles are all released before it ends is cancelled.
    /// </summary>
    public interface IProcessTaskHandle
    {
        /// <summary>Ends when the process ends (its result, fault or cancellation).</summary>
        Task Task { get; }

        IProgressStatusView Progress { get; }

        ProcessMessages Messages { get; }

        IReadonlySetting<ProcessTaskState> ProcessState { get; }

        /// <summary>Gives up this claim; further calls do nothing.</summary>
        void Release();
    }

    /// <summary>
    /// A holder's claim on a process task with a result.
    /// </summary>
    public interface IProcessTaskHandle<T> : IProcessTaskHandle
    {
        new Task<T> Task { get; }
    }
}
