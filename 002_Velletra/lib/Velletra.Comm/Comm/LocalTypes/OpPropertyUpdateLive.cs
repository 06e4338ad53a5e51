/*
 * Pairs a property id with one assignment and maps the pair to and from OpPropertyUpdate. WriteTo
 * places that message in an Operation.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Puts an assignment (a generator under an assignment id and priority) on a property.
    /// </summary>
    public class OpPropertyUpdateLive : OpLive
    {
        public PropertyId Property { get; set; }

        public PropertyAssignmentLive Assignment { get; set; }

        /// <summary>
        /// A null Assignment leaves the field unset, which PropertyAssignmentLive.FromPb reads back
        /// as null.
        /// </summary>
        public OpPropertyUpdate ToPb() => new OpPropertyUpdate { Property = LiveIds.ToPb(Property), Assignment = Assignment?.ToPb() };

        public static OpPropertyUpdateLive FromPb(OpPropertyUpdate pb)
        {
            return new OpPropertyUpdateLive
            {
                Property = LiveIds.FromPb(pb.Property),
                Assignment = PropertyAssignmentLive.FromPb(pb.Assignment),
            };
        }

        /// <summary>
        /// Setting PropertyUpdate selects that case of the operation's oneof.
        /// </summary>
        protected override void WriteTo(Operation op) => op.PropertyUpdate = ToPb();
    }
}
