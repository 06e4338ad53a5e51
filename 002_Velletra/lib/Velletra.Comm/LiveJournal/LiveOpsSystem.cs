using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>Makes live op handlers for a room's journal and keeps those still in progress.</summary>
    public class LiveOpsSystem
    {
        private readonly NotifyList<LiveOpHandler> liveHandlers = new NotifyList<LiveOpHandler>();

        public LiveOpsSystem(LiveJournal journal, ILiveOpsConnection connection, Func<string> localUserId = null)
        {
            Journal = journal ?? throw new ArgumentNullException(nameof(journal));
            Connection = connection;
            this.localUserId = localUserId;
        }

        private readonly Func<string> localUserId;

        public LiveJournal Journal { get; }

        public ILiveOpsConnection Connection { get; }

        /// <summary>
        /// Asked before an operation is shown to others or posted: null to allow it, otherwise why not (for
        /// instance a role policy). Allows everything when unset.
        /// </summary>
        public Func<OpLive, string> PermissionCheck { get; set; }

        /// <summary>The handlers not yet completed, cancelled or failed.</summary>
        public IReadonlyNotifyList<LiveOpHandler> LiveHandlers => liveHandlers;

        internal string LocalUserId => localUserId?.Invoke();

        /// <summary>
        /// A handler for <paramref name="op"/>. <paramref name="consumedId"/> continues an earlier preview: the
        /// handler's preview and posted operation take that preview's place.
        /// </summary>
        public LiveOpHandler<TOp> Create<TOp>(TOp op, string consumedId = null) where TOp : OpLive
        {
            var handler = typeof(OpCreateNewThingLive).IsAssignableFrom(typeof(TOp))
                ? (TypedLiveOpHandler<TOp>)Activator.CreateInstance(typeof(TypedCreationLiveOpHandler<>).MakeGenericType(typeof(TOp)), this, op, consumedId)
                : new TypedLiveOpHandler<TOp>(this, op, consumedId);
            liveHandlers.Add(handler);
            return handler;
        }

        internal string CannotSendReason(OpLive op)
        {
            if (Connection == null)
                return "The room has no connection";
            return Connection.CannotSendReason ?? PermissionCheck?.Invoke(op);
        }

        internal void Finished(LiveOpHandler handler)
        {
            liveHandlers.Remove(handler);
        }
    }
}
