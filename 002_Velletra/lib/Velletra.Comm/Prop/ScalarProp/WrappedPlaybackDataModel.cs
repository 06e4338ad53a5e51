/*
 * Derives a display-ready playback state from three properties of one property set: the current
 * time, the content length and an optional loop mode. The constructor subscribes to changes of
 * these properties and to the time property's generator assignment. Every change reruns one Update
 * that recomputes all four exposed settings together. Dispose removes those subscriptions, so it
 * must be called once the model is no longer needed.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.StringProp;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>
    /// The playback state of a node's content read from its playback properties: the time property (a
    /// playback clock generator), the content length and the loop mode ("None" stops at the end, "Loop"
    /// wraps around).
    /// </summary>
    public class WrappedPlaybackDataModel : IDisposable
    {
        private readonly ScalarProperty timeProp;
        private readonly ScalarProperty lengthProp;
        private readonly StringProperty loopProp;
        private readonly Setting<double> evaluatedPlayTime = new Setting<double>();
        private readonly Setting<bool> playing = new Setting<bool>();
        private readonly Setting<double> speed = new Setting<double>(1);
        private readonly Setting<double> length = new Setting<double>();
        /// <summary>
        /// Holds the unsubscribe action. Disposing it detaches every handler that the constructor
        /// added.
        /// </summary>
        private readonly IDisposable[] hooks;

        public WrappedPlaybackDataModel(PropertySetManager container, string timeProperty, string lengthProperty, string loopProperty)
        {
            timeProp = container.GetScalarProperty(timeProperty);
            lengthProp = container.GetScalarProperty(lengthProperty);
            loopProp = loopProperty == null ? null : container.GetStringProperty(loopProperty);

            SettingChangeEvent<Maybe<double>> onTime = (n, o) => Update();
            SettingChangeEvent<GeneratorAssignment<double>> onAssign = (n, o) => Update();
            SettingChangeEvent<Maybe<string>> onLoop = (n, o) => Update();
            timeProp.Current.ChangedEvent += onTime;
            // The length property reuses the time handler because both carry the same setting
            // type.
            lengthProp.Current.ChangedEvent += onTime;
            timeProp.LiveGeneratorAssignment.ChangedEvent += onAssign;
            if (loopProp != null)
                loopProp.Current.ChangedEvent += onLoop;
            hooks = new IDisposable[]
            {
                new ActionDisposable(() =>
                {
                    timeProp.Current.ChangedEvent -= onTime;
                    lengthProp.Current.ChangedEvent -= onTime;
                    timeProp.LiveGeneratorAssignment.ChangedEvent -= onAssign;
                    if (loopProp != null)
                        loopProp.Current.ChangedEvent -= onLoop;
                })
            };
            // Runs once so that the settings hold real values before any change arrives.
            Update();
        }

        /// <summary>The play position in seconds, wrapped or clamped to the length by the loop mode.</summary>
        public IReadonlySetting<double> EvaluatedPlayTime => evaluatedPlayTime;
        public IReadonlySetting<bool> Playing => playing;
        public IReadonlySetting<double> Speed => speed;
        public IReadonlySetting<double> Length => length;

        private void Update()
        {
            // A length that carries an error counts as 0, which turns off the wrapping and
            // clamping below.
            var len = lengthProp.Current.Value?.Error == null ? lengthProp.Current.Value.Value : 0;
            length.Value = len;

            // Playing and speed come from the time property's live generator only when it unwraps
            // to a basic playback clock. Any other generator reports stopped, at speed 1.
            var gen = timeProp.LiveGeneratorAssignment.Value?.data?.Unwrap() as ScalarGeneratorPlaybackBasic;
            playing.Value = gen?.Playing ?? false;
            speed.Value = gen?.SpeedWhilePlaying ?? 1;

            var t = timeProp.Current.Value?.Error == null ? timeProp.Current.Value.Value : 0;
            var loop = loopProp?.Current.Value?.Error == null ? loopProp?.Current.Value.Value : null;
            if (len > 0)
            {
                // "Loop", in any letter case, wraps t into [0, len). With len 10, t 23 gives 3,
                // and t -2 gives ((-2 % 10) + 10) % 10 = 8. Any other mode, or no loop property,
                // clamps t into [0, len].
                if (string.Equals(loop, "Loop", StringComparison.OrdinalIgnoreCase))
                    t = ((t % len) + len) % len;
                else
                    t = Math.Clamp(t, 0, len);
            }
            evaluatedPlayTime.Value = t;
        }

        public void Dispose()
        {
            foreach (var h in hooks)
                h.Dispose();
        }
    }
}
