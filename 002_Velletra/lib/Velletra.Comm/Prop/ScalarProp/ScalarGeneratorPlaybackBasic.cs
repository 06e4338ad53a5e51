using System;
using System.Threading;
using Velletra.Comm.Prop.Gen;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>
    /// A playback clock: <see cref="Time"/> seconds, advancing at <see cref="SpeedWhilePlaying"/> per second
    /// while <see cref="Playing"/>. Time runs from <see cref="StartTimeUtc"/> (when the assignment was made,
    /// set by the journal so every client agrees) or, without one, from when the generator starts.
    /// </summary>
    public class ScalarGeneratorPlaybackBasic : IGenerator<double>
    {
        /// <summary>How often a playing clock publishes its value.</summary>
        public static TimeSpan TickInterval = TimeSpan.FromMilliseconds(50);

        public ScalarGeneratorPlaybackBasic(bool playing, double time, double speedWhilePlaying)
        {
            Playing = playing;
            Time = time;
            SpeedWhilePlaying = speedWhilePlaying;
        }

        public bool Playing { get; }
        public double Time { get; }
        public double SpeedWhilePlaying { get; }
        public DateTime? StartTimeUtc { get; set; }

        /// <summary>The clock's value at <paramref name="nowUtc"/> when it started at <paramref name="startUtc"/>.</summary>
        public double ValueAt(DateTime startUtc, DateTime nowUtc)
        {
            return Playing ? Time + SpeedWhilePlaying * (nowUtc - startUtc).TotalSeconds : Time;
        }

        public ILiveGeneratorValue<double> Evaluate(GeneratorContext context)
        {
            var start = StartTimeUtc ?? DateTime.UtcNow;
            var live = new LiveGeneratorValue<double>(Maybes.Of(ValueAt(start, DateTime.UtcNow)));
            if (!Playing || SpeedWhilePlaying == 0)
                return live;

            // Ticks are handed to the thread that started the clock when it has a synchronisation context
            // (the engine's main thread), so listeners see values where they expect them.
            var sync = SynchronizationContext.Current;
            var stopped = false;
            var timer = new Timer(_ =>
            {
                if (stopped)
                    return;
                if (sync != null)
                    sync.Post(s => { if (!stopped) live.Set(ValueAt(start, DateTime.UtcNow)); }, null);
                else
                    live.Set(ValueAt(start, DateTime.UtcNow));
            }, null, TickInterval, TickInterval);
            live.AlsoOnDispose(() =>
            {
                stopped = true;
                timer.Dispose();
            });
            return live;
        }

        public override string ToString()
        {
            return $"Playback({(Playing ? "playing" : "paused")} at {Time}, speed {SpeedWhilePlaying})";
        }
    }
}
