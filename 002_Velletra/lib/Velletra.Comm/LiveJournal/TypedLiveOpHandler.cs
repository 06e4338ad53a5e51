using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>The live op handler <see cref="LiveOpsSystem.Create{TOp}"/> makes.</summary>
    internal class TypedLiveOpHandler<TOp> : LiveOpHandler, LiveOpHandler<TOp> where TOp : OpLive
    {
        public TypedLiveOpHandler(LiveOpsSystem system, TOp op, string uniqueTransientId) : base(system, op, uniqueTransientId)
        {
        }

        public TOp OpData
        {
            get => (TOp)UntypedOpData;
            set => UntypedOpData = value;
        }
    }

    /// <summary>
    /// The handler of a creation, also seen as a handler of the created thing whatever kind of thing it creates.
    /// </summary>
    internal sealed class TypedCreationLiveOpHandler<TOp> : TypedLiveOpHandler<TOp>, LiveOpHandler<OpCreateNewThingLive> where TOp : OpCreateNewThingLive
    {
        public TypedCreationLiveOpHandler(LiveOpsSystem system, TOp op, string uniqueTransientId) : base(system, op, uniqueTransientId)
        {
        }

        OpCreateNewThingLive LiveOpHandler<OpCreateNewThingLive>.OpData
        {
            get => OpData;
            set => OpData = (TOp)value;
        }
    }
}
