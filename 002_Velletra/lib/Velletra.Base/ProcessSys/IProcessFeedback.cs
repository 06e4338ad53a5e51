using System.Threading;
using System.Threading.Tasks;

namespace Velletra.Base.ProcessSys
{
    /// <summary>
    /// What a running process reports into: its messages, its progress and its cancellation.
    /// </summary>
    public interface IProcessFeedback
    {
        ProcessMessages Messages { get; }

        ProgressTracker Progress { get; }

        CancellationToken CancelToken { get; }

        /// <summary>
        /// Awaits another process's result while copying its messages into these and following
        /// its progress in the current step (from <paramref name="initialProgress"/> up to 1).
        /// </summary>
        Task<T> FollowMessagesAndProgressOfAndAwait<T>(IProcessTaskHandle<T> handle, float initialProgress = 0f);
    }
}
