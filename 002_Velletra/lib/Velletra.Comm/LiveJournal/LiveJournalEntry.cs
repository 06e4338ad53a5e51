using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// One operation as the journal holds it: a committed entry from the server (with the id the server
    /// gave it) or a transient preview (a user's operation shown before it is committed). The operation
    /// and its data never change; whether it is in effect (<see cref="Visible"/>) does, as undo, redo and
    /// removal operations arrive.
    /// </summary>
    public sealed class LiveJournalEntry
    {
        private readonly Setting<bool> visible = new Setting<bool>(true);
        private readonly Dictionary<Type, object> views = new Dictionary<Type, object>();

        internal LiveJournalEntry(string id, OpLive op, LiveTime time, string connId, string userId, bool isTransient, long seq)
        {
            Id = id;
            Op = op;
            Time = time;
            ConnId = connId;
            UserId = userId;
            IsTransient = isTransient;
            Seq = seq;
            TransientKey = LiveJournalKeys.TransientKeyOf(op);
            ObjectId = LiveJournalKeys.ObjectIdOf(op);
        }

        /// <summary>The server's id of the entry; for a transient preview an id made up on this client.</summary>
        public string Id { get; }

        public OpLive Op { get; }

        /// <summary>When the server received the entry (for a transient, when this client did, in server time).</summary>
        public LiveTime Time { get; }

        /// <summary>The connection that posted the operation.</summary>
        public string ConnId { get; }

        public string UserId { get; }

        public bool IsTransient { get; }

        /// <summary>The order in which the journal took the entry in.</summary>
        public long Seq { get; }

        /// <summary>What the operation changes (the object created, the property and assignment set...): a later
        /// operation of the same connection with the same key takes a preview's place.</summary>
        public string TransientKey { get; }

        /// <summary>The journal object the operation belongs to (<see cref="PropertyId.Root"/> for room level).</summary>
        public PropertyId ObjectId { get; }

        /// <summary>For a local preview: the <see cref="LiveOpHandler{TOp}.UniqueTransientId"/> of its handler.</summary>
        public string UniqueTransientId { get; internal set; }

        /// <summary>False while the operation is undone or removed.</summary>
        public IReadonlySetting<bool> Visible => visible;

        /// <summary>The removal operations (undo, redo, delete...) that name this entry, oldest first.</summary>
        internal List<LiveJournalEntry> RemovedBy { get; } = new List<LiveJournalEntry>();

        internal void SetVisible(bool value)
        {
            visible.Value = value;
        }

        /// <summary>The entry seen as an operation of type <typeparamref name="TOp"/>; null when it is of another type.
        /// The same view object is returned every time.</summary>
        public OpInfo<TOp> As<TOp>() where TOp : OpLive
        {
            if (!(Op is TOp))
                return null;
            lock (views)
            {
                if (!views.TryGetValue(typeof(TOp), out var view))
                {
                    view = new OpInfo<TOp>(this);
                    views.Add(typeof(TOp), view);
                }
                return (OpInfo<TOp>)view;
            }
        }

        public override string ToString()
        {
            return $"{(IsTransient ? "transient " : "")}{Id} {Op?.GetType().Name} by {ConnId}";
        }
    }
}
