/*
 * Common face of live op handlers, whatever their operation type: a state to watch, checks that
 * give the reason local, transient or journal posting is refused, and calls that move an operation
 * on.
 */
using Velletra.Base.Settings;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>What every live op handler offers, whatever its operation type (see <see cref="LiveOpHandler"/>).</summary>
    public interface ILiveOpHandler
    {
        /// <summary>
        /// The journal matches this against a committed entry's consumed id to withdraw this
        /// client's preview.
        /// </summary>
        string UniqueTransientId { get; }
        IReadonlySetting<LiveOpHandler.OperationState> State { get; }
        bool IsFinishedOrCancelled();
        bool IsOpLocalAllowed(out string reason);
        bool IsOpTransientAllowed(out string reason);
        bool IsOpPostAllowed(out string reason);
        void SetDoNotUseImmediateLocalHandling();
        void PostAsTransient();
        void RenderLocallyButDoNotPost();
        void PostAndComplete();
        void Cancel();
    }
}
