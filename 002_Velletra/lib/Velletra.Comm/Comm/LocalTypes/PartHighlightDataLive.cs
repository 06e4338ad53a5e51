/*
 * Holds the look and timing of a part highlight (colours, coverage, spread, speed, edging, rise,
 * hold and fall) and copies every field one to one to and from PartHighlightData.
 */
using Velletra.Base.Math;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Comm.LocalTypes
{
    /// <summary>
    /// How a highlighted part glows: two colours pulsing over a rise, hold and fall (seconds).
    /// </summary>
    public class PartHighlightDataLive
    {
        /// <summary>
        /// These defaults apply only to objects built in code. FromPb overwrites every field with
        /// the message's value.
        /// </summary>
        public Color4F PrimaryColor { get; set; } = Color4F.Cyan;

        public Color4F SecondaryColor { get; set; } = Color4F.White;

        public float Coverage { get; set; } = 1f;

        public float Spread { get; set; } = 1f;

        public float Speed { get; set; } = 1f;

        public float Edging { get; set; }

        public float RiseTime { get; set; }

        public float HoldTime { get; set; }

        public float FallTime { get; set; }

        public PartHighlightData ToPb()
        {
            return new PartHighlightData
            {
                PrimaryColor = PrimaryColor.ToPb(),
                SecondaryColor = SecondaryColor.ToPb(),
                Coverage = Coverage,
                Spread = Spread,
                Speed = Speed,
                Edging = Edging,
                RiseTime = RiseTime,
                HoldTime = HoldTime,
                FallTime = FallTime,
            };
        }

        /// <summary>
        /// A null message gives null, so OpSetPartHighlightLive can carry no highlight data.
        /// </summary>
        public static PartHighlightDataLive FromPb(PartHighlightData pb)
        {
            if (pb == null)
                return null;
            return new PartHighlightDataLive
            {
                PrimaryColor = pb.PrimaryColor.FromPb(),
                SecondaryColor = pb.SecondaryColor.FromPb(),
                Coverage = pb.Coverage,
                Spread = pb.Spread,
                Speed = pb.Speed,
                Edging = pb.Edging,
                RiseTime = pb.RiseTime,
                HoldTime = pb.HoldTime,
                FallTime = pb.FallTime,
            };
        }
    }
}
