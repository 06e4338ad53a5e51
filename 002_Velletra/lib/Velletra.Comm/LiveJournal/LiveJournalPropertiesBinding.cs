using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Core;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// Keeps the property tree in step with the journal. Each property update operation sets one assignment
    /// (a property and an assignment id); of the operations setting the same assignment, the visible one latest
    /// in the journal is in force. When it is undone or removed, the one before it takes over, and with none
    /// left the assignment is taken off the property.
    /// </summary>
    public class LiveJournalPropertiesBinding
    {
        /// <summary>The assignment filter that matches every assignment of a property.</summary>
        public const string AnyAssignment = "-";

        private readonly LiveJournal journal;
        private readonly Dictionary<PropertyId, Dictionary<string, List<LiveJournalEntry>>> slots =
            new Dictionary<PropertyId, Dictionary<string, List<LiveJournalEntry>>>();
        private readonly Dictionary<PropertyId, Dictionary<string, LiveJournalEntry>> applied =
            new Dictionary<PropertyId, Dictionary<string, LiveJournalEntry>>();

        internal LiveJournalPropertiesBinding(LiveJournal journal, PropertySetManager root)
        {
            this.journal = journal;
            Root = root;
        }

        public PropertySetManager Root { get; }

        /// <summary>The assignment id an operation sets ("user" when it names none).</summary>
        public static string AssignmentIdOf(OpPropertyUpdateLive op)
        {
            var id = op?.Assignment?.AssignmentId;
            return string.IsNullOrEmpty(id) ? WellKnownAssignmentIds.User : id;
        }

        /// <summary>
        /// The committed operations in effect on the property <paramref name="id"/>, in journal order; only those
        /// setting <paramref name="assignmentId"/> unless it is <see cref="AnyAssignment"/> (or null). These are
        /// the ids a reset or an undo of the property removes.
        /// </summary>
        public IEnumerable<OpInfo<OpPropertyUpdateLive>> FindLiveEntriesFor(PropertyId id, string assignmentId = AnyAssignment)
        {
            if (id == null || !slots.TryGetValue(id, out var byAssignment))
                return Enumerable.Empty<OpInfo<OpPropertyUpdateLive>>();
            var any = assignmentId == null || assignmentId == AnyAssignment;
            return byAssignment
                .Where(kv => any || kv.Key == assignmentId)
                .SelectMany(kv => kv.Value)
                .Where(e => !e.IsTransient && e.Visible.Value)
                .OrderBy(e => e.Seq)
                .Select(e => e.As<OpPropertyUpdateLive>())
                .ToList();
        }

        /// <summary>The operation whose value the assignment <paramref name="assignmentId"/> of the property has now; null when none.</summary>
        public OpInfo<OpPropertyUpdateLive> FindVisibleEntryFor(PropertyId id, string assignmentId)
        {
            if (id == null || assignmentId == null || !applied.TryGetValue(id, out var byAssignment))
                return null;
            return byAssignment.TryGetValue(assignmentId, out var entry) ? entry.As<OpPropertyUpdateLive>() : null;
        }

        /// <summary>
        /// <paramref name="generator"/> running from <paramref name="initTime"/> (server time, for instance when
        /// the object was created), so a playback started then is at the same position on every client. Without a
        /// time, it runs from the time of the operation that assigns <paramref name="property"/> now, or from now.
        /// </summary>
        public IGenerator<T> WrapGeneratorForInitTime<T>(IGenerator<T> generator, LiveTime initTime, IProperty<T> property)
        {
            var time = initTime;
            if (time == null && property != null)
                time = FindVisibleEntryFor(property.AbsoluteId, property.LiveGeneratorAssignment.Value?.identifier)?.Time;
            var anchor = time == null ? DateTime.UtcNow : journal.ServerToLocalTime(time.ToDateTime());
            return new TimeAnchoredGenerator<T>(generator, anchor);
        }

        /// <summary><paramref name="generator"/> running from now (for previews of a value being edited).</summary>
        public IGenerator WrapGeneratorForCurrentTime(IGenerator generator)
        {
            if (generator is IGenerator<double> scalar)
                return new TimeAnchoredGenerator<double>(scalar, DateTime.UtcNow);
            return generator;
        }

        /// <summary>Brings the assignments touched by these entries up to date.</summary>
        internal void Update(IEnumerable<LiveJournalEntry> affected, Func<LiveJournalEntry, bool> isInJournal)
        {
            var touched = new List<(PropertyId, string)>();
            foreach (var entry in affected)
            {
                if (!(entry.Op is OpPropertyUpdateLive op) || op.Property == null || op.Assignment == null)
                    continue;
                var assignmentId = AssignmentIdOf(op);
                if (!slots.TryGetValue(op.Property, out var byAssignment))
                {
                    byAssignment = new Dictionary<string, List<LiveJournalEntry>>();
                    slots.Add(op.Property, byAssignment);
                }
                if (!byAssignment.TryGetValue(assignmentId, out var list))
                {
                    list = new List<LiveJournalEntry>();
                    byAssignment.Add(assignmentId, list);
                }

                var present = list.Contains(entry);
                var inJournal = isInJournal(entry);
                if (inJournal && !present)
                {
                    var index = list.Count;
                    while (index > 0 && list[index - 1].Seq > entry.Seq)
                        index--;
                    list.Insert(index, entry);
                }
                else if (!inJournal && present)
                {
                    list.Remove(entry);
                }

                if (!touched.Contains((op.Property, assignmentId)))
                    touched.Add((op.Property, assignmentId));
            }

            foreach (var (property, assignmentId) in touched)
                Reselect(property, assignmentId);
        }

        private void Reselect(PropertyId property, string assignmentId)
        {
            var list = slots[property][assignmentId];
            var winner = list.LastOrDefault(e => e.Visible.Value);

            if (!applied.TryGetValue(property, out var byAssignment))
            {
                byAssignment = new Dictionary<string, LiveJournalEntry>();
                applied.Add(property, byAssignment);
            }
            byAssignment.TryGetValue(assignmentId, out var current);
            if (ReferenceEquals(current, winner))
                return;

            try
            {
                if (winner == null)
                {
                    byAssignment.Remove(assignmentId);
                    PropertyOperationHelpers.RevertPropertyUpdate(Root, (OpPropertyUpdateLive)current.Op);
                }
                else
                {
                    byAssignment[assignmentId] = winner;
                    Apply(winner);
                }
            }
            catch (Exception ex)
            {
                DebugOutput.Warning($"Journal entry {winner?.Id ?? current?.Id} could not be applied to {property}: {ex.Message}");
            }
        }

        private void Apply(LiveJournalEntry entry)
        {
            var op = (OpPropertyUpdateLive)entry.Op;
            // A playback clock runs from the time of its operation, so clients that join later agree on it.
            if (op.Assignment is ScalarPropertyAssignmentLive scalar &&
                scalar.GeneratorPb?.ValueCase == ScalarPropertyValue.ValueOneofCase.PlaybackBasic)
            {
                var anchor = entry.Time == null ? DateTime.UtcNow : journal.ServerToLocalTime(entry.Time.ToDateTime());
                var priority = scalar.OverridingPriority != 0 ? scalar.OverridingPriority : scalar.Priority;
                Root.SearchForScalarProperty(op.Property).UpdateValue(AssignmentIdOf(op), priority,
                    new TimeAnchoredGenerator<double>(ScalarPropertyConverter.FromPb(scalar.GeneratorPb), anchor));
                return;
            }
            PropertyOperationHelpers.ApplyPropertyUpdate(Root, op);
        }
    }
}
