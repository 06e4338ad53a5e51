using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// The room's journal on this client: the operations that make up the room, in the order the server
    /// gave them, as loaded on joining and as they arrive, plus the previews (transient operations) users
    /// show while they place, draw or edit. Removal operations (undo, redo, delete) take earlier operations
    /// in and out of effect; journal objects and their watchers follow, and property updates are applied to
    /// the property tree through <see cref="PropertiesBinding"/>. Use it from one thread (the main thread).
    /// </summary>
    public class LiveJournal
    {
        private readonly List<LiveJournalEntry> entries = new List<LiveJournalEntry>();
        private readonly Dictionary<string, LiveJournalEntry> byId = new Dictionary<string, LiveJournalEntry>();
        private readonly Dictionary<string, LiveJournalEntry> transients = new Dictionary<string, LiveJournalEntry>();
        private readonly Dictionary<PropertyId, LiveJournalObject> objects = new Dictionary<PropertyId, LiveJournalObject>();
        private readonly Dictionary<LiveJournalEntry, List<LiveJournalEntry>> removalTargets = new Dictionary<LiveJournalEntry, List<LiveJournalEntry>>();
        private readonly LiveJournalCreationHandler creationHandler;
        private readonly Setting<bool> loaded = new Setting<bool>(false);
        private long seq;
        private TimeSpan? serverClockOffset;

        public LiveJournal(PropertySetManager propertiesRoot)
        {
            PropertiesRoot = propertiesRoot ?? throw new ArgumentNullException(nameof(propertiesRoot));
            PropertiesBinding = new LiveJournalPropertiesBinding(this, propertiesRoot);
            creationHandler = new LiveJournalCreationHandler(this);
            objects.Add(PropertyId.Root, creationHandler);
        }

        public PropertySetManager PropertiesRoot { get; }

        public LiveJournalPropertiesBinding PropertiesBinding { get; }

        /// <summary>This client's connection id in the room, once the server has told it.</summary>
        public Setting<string> LocalConnectionId { get; } = new Setting<string>();

        /// <summary>True once the whole journal has been loaded.</summary>
        public IReadonlySetting<bool> Loaded => loaded;

        /// <summary>Raised for each committed entry taken in after loading, with the id of the preview it replaces.</summary>
        public event Action<LiveJournalEntry, string> EntryReceived;

        // ---- receiving ----

        /// <summary>Replaces the journal with the one the server sent (on joining or reconnecting).</summary>
        public void Load(IEnumerable<JournalEntry> journal)
        {
            var changes = new ChangeSet();
            foreach (var e in entries.Concat(transients.Values).ToList())
                changes.Removed(e);
            entries.Clear();
            byId.Clear();
            transients.Clear();
            removalTargets.Clear();
            loaded.Value = false;

            foreach (var je in journal ?? Enumerable.Empty<JournalEntry>())
                TakeIn(je, changes);
            Dispatch(changes);
            loaded.Value = true;
        }

        /// <summary>Takes in one committed entry as the server hands it on.</summary>
        public LiveJournalEntry RecvEntry(JournalEntry journalEntry)
        {
            var changes = new ChangeSet();
            var entry = TakeIn(journalEntry, changes);
            Dispatch(changes);
            if (entry != null)
                EntryReceived?.Invoke(entry, string.IsNullOrEmpty(journalEntry.ConsumedId) ? null : journalEntry.ConsumedId);
            return entry;
        }

        /// <summary>
        /// Takes in a transient event: an operation is shown as its sender's preview, replacing the sender's
        /// earlier preview of the same thing; a removal operation withdraws the sender's previews it names.
        /// Other events are not the journal's business.
        /// </summary>
        public void RecvTransient(TransientEntry transient)
        {
            if (transient?.Ev == null || transient.Ev.EvCase != TransientEvent.EvOneofCase.Operation)
                return;
            OpLive op;
            try
            {
                op = OpLive.FromOp(transient.Ev.Operation);
            }
            catch (Exception ex)
            {
                DebugOutput.Warning($"Preview from {transient.ConnectionId} skipped: {ex.Message}");
                return;
            }
            var time = LiveTime.FromPb(transient.Time) ?? new LiveTime(EstimateCurrServerTimestamp());
            var changes = new ChangeSet();
            if (op is OpRemoveOpsLive removal)
            {
                foreach (var key in removal.OpsToRemove)
                    DropTransient(TransientSlot(transient.ConnectionId, key), changes);
            }
            else
            {
                ShowTransient(op, transient.ConnectionId, null, time, null, changes);
            }
            Dispatch(changes);
        }

        /// <summary>Shows a local operation as this client's preview (a live op handler's).</summary>
        internal LiveJournalEntry ShowLocalTransient(OpLive op, string uniqueTransientId, string userId)
        {
            var changes = new ChangeSet();
            var entry = ShowTransient(op, LocalConnectionId.Value ?? "", userId, new LiveTime(EstimateCurrServerTimestamp()), uniqueTransientId, changes);
            Dispatch(changes);
            return entry;
        }

        /// <summary>Withdraws this client's preview made under <paramref name="uniqueTransientId"/>.</summary>
        internal void RemoveLocalTransient(string uniqueTransientId)
        {
            var changes = new ChangeSet();
            foreach (var e in transients.Values.Where(t => t.UniqueTransientId == uniqueTransientId).ToList())
                DropTransient(TransientSlot(e.ConnId, e.TransientKey), changes);
            Dispatch(changes);
        }

        /// <summary>Withdraws every preview of a connection (its user left).</summary>
        public void ClearTransientsOf(string connectionId)
        {
            var changes = new ChangeSet();
            foreach (var e in transients.Values.Where(t => t.ConnId == connectionId).ToList())
                DropTransient(TransientSlot(e.ConnId, e.TransientKey), changes);
            Dispatch(changes);
        }

        // ---- looking up ----

        /// <summary>The journal object of <paramref name="id"/> (made when first asked for).</summary>
        public LiveJournalObject GetMyJournalObject(PropertyId id)
        {
            var key = LiveJournalKeys.Normalize(id);
            if (!objects.TryGetValue(key, out var ob))
            {
                ob = new LiveJournalObject(this, key);
                objects.Add(key, ob);
            }
            return ob;
        }

        /// <summary>The room's own journal object, where objects are created.</summary>
        public LiveJournalCreationHandler GetObjectCreationReciever()
        {
            return creationHandler;
        }

        /// <summary>The journal objects of <paramref name="rootId"/> and of everything inside it that has operations.</summary>
        public List<LiveJournalObject> GetAllJournalObjectsUnderRoot(PropertyId rootId)
        {
            var root = LiveJournalKeys.Normalize(rootId);
            GetMyJournalObject(root);
            return objects.Values.Where(o => PropertyId.IsChildOfOrEqual(o.Id, root)).ToList();
        }

        /// <summary>The server's clock now, estimated from the times of the entries received.</summary>
        public DateTime EstimateCurrServerTimestamp()
        {
            return DateTime.UtcNow + (serverClockOffset ?? TimeSpan.Zero);
        }

        /// <summary>Takes a measurement of the server's clock (server time minus this machine's) into the estimate.</summary>
        public void NoteServerClockOffset(TimeSpan offset)
        {
            if (serverClockOffset == null || offset > serverClockOffset)
                serverClockOffset = offset;
        }

        /// <summary>A server time on this machine's clock.</summary>
        public DateTime ServerToLocalTime(DateTime serverUtc)
        {
            return serverUtc - (serverClockOffset ?? TimeSpan.Zero);
        }

        // ---- the work ----

        private LiveJournalEntry TakeIn(JournalEntry je, ChangeSet changes)
        {
            if (je?.Op == null || string.IsNullOrEmpty(je.Id) || byId.ContainsKey(je.Id))
                return null;

            OpLive op;
            try
            {
                op = OpLive.FromOp(je.Op);
            }
            catch (Exception ex)
            {
                DebugOutput.Warning($"Journal entry {je.Id} skipped: {ex.Message}");
                return null;
            }

            var time = LiveTime.FromPb(je.Time);
            if (time != null && loaded.Value)
            {
                // Entries arrive a little after the server stamped them, so the largest offset seen is the closest.
                NoteServerClockOffset(time.ToDateTime() - DateTime.UtcNow);
            }

            var entry = new LiveJournalEntry(je.Id, op, time ?? new LiveTime(EstimateCurrServerTimestamp()), je.ConnectionId, je.UserId, false, ++seq);

            // The committed operation takes the place of its sender's preview.
            if (!string.IsNullOrEmpty(je.ConsumedId))
            {
                // Only this client's previews carry their handler's id; it is unique, whatever connection id they were shown under.
                foreach (var t in transients.Values.Where(t => t.UniqueTransientId == je.ConsumedId).ToList())
                    DropTransient(TransientSlot(t.ConnId, t.TransientKey), changes);
            }
            DropTransient(TransientSlot(je.ConnectionId, entry.TransientKey), changes);

            entries.Add(entry);
            byId.Add(entry.Id, entry);
            changes.Added(entry);

            if (op is OpRemoveOpsLive removal)
            {
                var targets = ResolveTargets(removal, entry);
                removalTargets[entry] = targets;
                foreach (var target in targets)
                {
                    target.RemovedBy.Add(entry);
                    Recompute(target, changes, 0);
                }
            }
            return entry;
        }

        private List<LiveJournalEntry> ResolveTargets(OpRemoveOpsLive removal, LiveJournalEntry removalEntry)
        {
            var targets = new List<LiveJournalEntry>();
            foreach (var id in removal.OpsToRemove ?? new List<string>())
            {
                if (string.IsNullOrEmpty(id))
                    continue;
                if (byId.TryGetValue(id, out var byEntryId))
                {
                    if (byEntryId != removalEntry && !targets.Contains(byEntryId))
                        targets.Add(byEntryId);
                    continue;
                }

                // Objects may also be named by their id, properties by their path.
                IEnumerable<LiveJournalEntry> found = Enumerable.Empty<LiveJournalEntry>();
                if (removal.RemovalType == OpRemoveOpsLive.RemovalTypes.ObjectIds)
                {
                    var objectId = LiveJournalKeys.Normalize(new PropertyId(id));
                    found = entries.Where(e => e.Op is OpCreateNewThingLive c && LiveJournalKeys.Normalize(c.ObjectContextPath) == objectId);
                }
                else if (removal.RemovalType == OpRemoveOpsLive.RemovalTypes.Property)
                {
                    found = PropertiesBinding.FindLiveEntriesFor(new PropertyId(id)).Select(i => i.Entry);
                }
                foreach (var e in found.ToList())
                {
                    if (!targets.Contains(e))
                        targets.Add(e);
                }
            }
            return targets;
        }

        /// <summary>
        /// An entry is in effect unless the latest removal in effect that names it is an undo or a removal; a
        /// redo brings it back. Removals change what their targets' state is, so a change cascades.
        /// </summary>
        private void Recompute(LiveJournalEntry target, ChangeSet changes, int depth)
        {
            if (depth > 64)
                return;
            var visible = true;
            for (var i = target.RemovedBy.Count - 1; i >= 0; i--)
            {
                var removal = target.RemovedBy[i];
                if (!removal.Visible.Value)
                    continue;
                visible = ((OpRemoveOpsLive)removal.Op).RemovalType == OpRemoveOpsLive.RemovalTypes.Redo;
                break;
            }

            if (visible == target.Visible.Value)
                return;
            target.SetVisible(visible);
            changes.Changed(target);

            if (removalTargets.TryGetValue(target, out var targets))
            {
                foreach (var t in targets)
                    Recompute(t, changes, depth + 1);
            }
        }

        private LiveJournalEntry ShowTransient(OpLive op, string connId, string userId, LiveTime time, string uniqueTransientId, ChangeSet changes)
        {
            var id = $"transient:{connId}:{uniqueTransientId ?? Guid.NewGuid().ToString()}";
            var entry = new LiveJournalEntry(id, op, time, connId, userId, true, ++seq) { UniqueTransientId = uniqueTransientId };
            var slot = TransientSlot(connId, entry.TransientKey);
            DropTransient(slot, changes);
            transients[slot] = entry;
            changes.Added(entry);
            return entry;
        }

        private void DropTransient(string slot, ChangeSet changes)
        {
            if (transients.TryGetValue(slot, out var old))
            {
                transients.Remove(slot);
                changes.Removed(old);
            }
        }

        private static string TransientSlot(string connId, string key)
        {
            return (connId ?? "") + "|" + key;
        }

        private void Dispatch(ChangeSet changes)
        {
            if (changes.IsEmpty)
                return;
            var inJournal = new Func<LiveJournalEntry, bool>(e => e.IsTransient ? transients.ContainsValue(e) : byId.ContainsKey(e.Id) && byId[e.Id] == e);
            PropertiesBinding.Update(changes.All, inJournal);

            foreach (var objectId in changes.ObjectIds)
            {
                GetMyJournalObject(objectId).Apply(
                    changes.AddedTo(objectId).Where(inJournal).ToList(),
                    changes.RemovedFrom(objectId),
                    changes.ChangedIn(objectId));
            }
        }

        /// <summary>What one step of the journal changed, to be handed on in one go.</summary>
        private sealed class ChangeSet
        {
            private readonly List<(LiveJournalEntry entry, int kind)> items = new List<(LiveJournalEntry, int)>();

            public bool IsEmpty => items.Count == 0;

            public void Added(LiveJournalEntry e) => items.Add((e, 0));
            public void Removed(LiveJournalEntry e) => items.Add((e, 1));
            public void Changed(LiveJournalEntry e) => items.Add((e, 2));

            public List<LiveJournalEntry> All => items.Select(i => i.entry).Distinct().ToList();

            public List<PropertyId> ObjectIds => items.Select(i => i.entry.ObjectId).Distinct().ToList();

            public List<LiveJournalEntry> AddedTo(PropertyId id) => Of(id, 0);
            public List<LiveJournalEntry> RemovedFrom(PropertyId id) => Of(id, 1);
            public List<LiveJournalEntry> ChangedIn(PropertyId id) => Of(id, 2);

            private List<LiveJournalEntry> Of(PropertyId id, int kind)
            {
                return items.Where(i => i.kind == kind && i.entry.ObjectId == id).Select(i => i.entry).Distinct().ToList();
            }
        }
    }
}
