using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>The live op handler <see cref="LiveOpsSystem.Create{TOp}"/> makes.</summary>
    internal sealed class TypedLiveOpHandler<TOp> : LiveOpHandler, LiveOpHandler<TOp> where TOp : OpLive
    {
        public TypedLiveOpHandler(LiveOpsSystem system, TOp op, string uniqueTransientId) : base(system, op, uniqueTransientId)
        {
            OpData = op;
        }

        public TOp OpData { get; }
    }
}
