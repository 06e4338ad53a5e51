/*
 * Names the part to highlight through the base class's modified id and carries the glow settings
 * and the on/off flag. It maps to and from OpSetPartHighlight.
 */
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// Highlights a part of an object for everyone (Set true) or ends the highlight (Set false).
    /// </summary>
    public class OpSetPartHighlightLive : OpModifyIdLive
    {
        public OpSetPartHighlightLive(PropertyId partId) : base(partId)
        {
        }

        public PartHighlightDataLive HighlightData { get; set; }

        public bool Set { get; set; }

        public OpSetPartHighlight ToPb()
        {
            // HighlightData may be null, for example when only ending a highlight; the field is
            // then left unset.
            return new OpSetPartHighlight { ModifiedId = LiveIds.ToPb(ModifiedId), HighlightData = HighlightData?.ToPb(), Set = Set };
        }

        public static OpSetPartHighlightLive FromPb(OpSetPartHighlight pb)
        {
            // A missing HighlightData message gives null through PartHighlightDataLive.FromPb.
            return new OpSetPartHighlightLive(LiveIds.FromPb(pb.ModifiedId)) { HighlightData = PartHighlightDataLive.FromPb(pb.HighlightData), Set = pb.Set };
        }

        protected override void WriteTo(Operation op) => op.SetPartHighlight = ToPb();
    }
}
