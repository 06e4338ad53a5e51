using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// A live op handler seen with its operation's type.
    /// </summary>
    public interface LiveOpHandler<TOp> : ILiveOpHandler where TOp : OpLive
    {
        /// <summary>The operation; edit or replace it, then show or post it again.</summary>
        TOp OpData { get; set; }
    }
}
