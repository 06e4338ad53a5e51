using System;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.ScalarProp;

namespace Velletra.Comm.LiveJournal
{
    /// <summary>
    /// A generator tied to a moment: a playback clock inside runs from that moment (when its operation was
    /// made, or when its object was created), so every client shows the same playback position. Other
    /// generators run unchanged.
    /// </summary>
    public class TimeAnchoredGenerator<T> : IGenerator<T>, IWrappedGenerator
    {
        public TimeAnchoredGenerator(IGenerator<T> internalGenerator, DateTime anchorUtc)
        {
            InternalGenerator = internalGenerator ?? throw new ArgumentNullException(nameof(internalGenerator));
            AnchorUtc = anchorUtc;
        }

        public IGenerator<T> InternalGenerator { get; }

        IGenerator IWrappedGenerator.InternalGenerator => InternalGenerator;

        /// <summary>The moment on this machine's clock (UTC).</summary>
        public DateTime AnchorUtc { get; }

        public ILiveGeneratorValue<T> Evaluate(GeneratorContext context)
        {
            if (InternalGenerator.Unwrap() is ScalarGeneratorPlaybackBasic playback)
            {
                var anchored = new ScalarGeneratorPlaybackBasic(playback.Playing, playback.Time, playback.SpeedWhilePlaying)
                {
                    StartTimeUtc = AnchorUtc,
                };
                return (ILiveGeneratorValue<T>)(object)anchored.Evaluate(context);
            }
            return InternalGenerator.Evaluate(context);
        }

        public override string ToString()
        {
            return $"{InternalGenerator} from {AnchorUtc:o}";
        }
    }
}
