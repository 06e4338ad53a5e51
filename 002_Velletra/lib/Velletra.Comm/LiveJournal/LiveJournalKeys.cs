using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>Where an operation belongs in the journal and what it changes.</summary>
    public static class LiveJournalKeys
    {
        /// <summary>
        /// The journal object an operation belongs to: a created thing belongs to the object it is made in
        /// (the room for objects), a modification to the thing it modifies, a property update to the node that
        /// holds the property, anything else to the room.
        /// </summary>
        public static PropertyId ObjectIdOf(OpLive op)
        {
            PropertyId id = null;
            switch (op)
            {
                case OpCreateNewThingLive c:
                    id = c.ContextualId;
                    break;
                case OpModifyIdLive m:
                    id = m.ModifiedId;
                    break;
                case OpPropertyUpdateLive p:
                    id = p.Property?.Pop();
                    break;
            }
            return Normalize(id);
        }

        /// <summary>Journal objects are keyed by absolute id; no id means the room.</summary>
        public static PropertyId Normalize(PropertyId id)
        {
            if (id == null || id.IsEmpty)
                return PropertyId.Root;
            return id.IsAbsolute ? id : PropertyId.Root.Push(id);
        }

        /// <summary>
        /// What an operation changes: two operations of one connection with the same key change the same
        /// thing, so a newer preview (or the committed operation) takes an older preview's place.
        /// </summary>
        public static string TransientKeyOf(OpLive op)
        {
            switch (op)
            {
                case OpCreateNewThingLive c:
                    return "new:" + Normalize(c.ObjectContextPath);
                case OpPropertyUpdateLive p:
                    return "prop:" + p.Property + "#" + LiveJournalPropertiesBinding.AssignmentIdOf(p);
                case OpModifyIdLive m:
                    return m.GetType().Name + ":" + Normalize(m.ModifiedId);
                default:
                    return op?.GetType().Name ?? "";
            }
        }
    }
}
