using Velletra.Base.Settings;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// A queue that runs process tasks a limited number at a time.
    /// </summary>
    public interface IProcessPipeline<T>
    {
        string Name { get; }

        /// <summary>Tasks enqueued and not yet ended (waiting or running).</summary>
        IReadonlySetting<int> IncompleteTasks { get; }

        void Enqueue(ProcessTask<T> task, IReadonlySetting<int> priority = null);
    }
}
