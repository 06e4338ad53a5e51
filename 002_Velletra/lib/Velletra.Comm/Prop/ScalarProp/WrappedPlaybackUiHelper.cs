using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;

namespace Velletra.Comm.Prop.ScalarProp
{
    /// <summary>
    /// Two-way state for playback controls. It follows the model; when the user changes play/pause, the
    /// position or the speed, it hands the new playback clock (as an operation value) to the callback,
    /// with <see cref="InTransientState"/> telling whether the change is still in progress (a scrub).
    /// </summary>
    public class WrappedPlaybackUiHelper : IDisposable
    {
        private readonly WrappedPlaybackDataModel model;
        private readonly Action<ScalarPropertyValue, bool> onChange;
        private readonly IDisposable modelHooks;
        private bool fromModel;

        public WrappedPlaybackUiHelper(WrappedPlaybackDataModel model, Action<ScalarPropertyValue, bool> onChange)
        {
            this.model = model;
            this.onChange = onChange;

            IsPlaying.Value = model.Playing.Value;
            PlayTime.Value = (float)model.EvaluatedPlayTime.Value;
            SpeedWhilePlaying.Value = (float)model.Speed.Value;

            SettingChangeEvent<bool> mPlaying = (n, o) => FromModel(() => IsPlaying.Value = n);
            SettingChangeEvent<double> mTime = (n, o) => FromModel(() => PlayTime.Value = (float)n);
            SettingChangeEvent<double> mSpeed = (n, o) => FromModel(() => SpeedWhilePlaying.Value = (float)n);
            model.Playing.ChangedEvent += mPlaying;
            model.EvaluatedPlayTime.ChangedEvent += mTime;
            model.Speed.ChangedEvent += mSpeed;
            modelHooks = new ActionDisposable(() =>
            {
                model.Playing.ChangedEvent -= mPlaying;
                model.EvaluatedPlayTime.ChangedEvent -= mTime;
                model.Speed.ChangedEvent -= mSpeed;
            });

            IsPlaying.ChangedEvent += (n, o) => UserChanged();
            PlayTime.ChangedEvent += (n, o) => UserChanged();
            SpeedWhilePlaying.ChangedEvent += (n, o) => UserChanged();
            // The end of a scrub hands on the clock where it stopped, as a final change.
            InTransientState.ChangedEvent += (n, o) =>
            {
                if (!n)
                    UserChanged();
            };
        }

        public ISetting<bool> IsPlaying { get; } = new Setting<bool>();
        public ISetting<float> PlayTime { get; } = new Setting<float>();
        public ISetting<float> SpeedWhilePlaying { get; } = new Setting<float>(1);
        public ISetting<bool> InTransientState { get; } = new Setting<bool>();
        public IReadonlySetting<double> ContentLength => model.Length;

        private void FromModel(Action apply)
        {
            fromModel = true;
            try
            {
                apply();
            }
            finally
            {
                fromModel = false;
            }
        }

        private void UserChanged()
        {
            if (fromModel)
                return;
            onChange?.Invoke(new ScalarPropertyValue
            {
                PlaybackBasic = new ScalarPlaybackBasic { Playing = IsPlaying.Value, Time = PlayTime.Value, Speed = SpeedWhilePlaying.Value }
            }, InTransientState.Value);
        }

        public void Dispose()
        {
            modelHooks.Dispose();
        }
    }
}
