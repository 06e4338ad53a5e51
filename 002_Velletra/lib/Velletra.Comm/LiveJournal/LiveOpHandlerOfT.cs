using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// A live op handler seen with its operation's type. Covariant, so a handler of an object creation is
    /// also a handler of a created thing.
    /// </summary>
    public interface LiveOpHandler<out TOp> : ILiveOpHandler where TOp : OpLive
    {
        /// <summary>The operation; edit it, then show or post it again.</summary>
        TOp OpData { get; }
    }
}
