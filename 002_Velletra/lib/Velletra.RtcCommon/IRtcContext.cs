using System;
using Velletra.Base.Graphics;
using Velletra.Base.Settings;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// The app's hold on its RTC system: it starts and restarts the system, remembers the chosen
    /// devices, the room channel and the mute state across restarts, and turns the system's
    /// request/response calls into callbacks. Callbacks may come on any thread.
    /// </summary>
    public interface IRtcContext
    {
        IRtcSystem RtcSystem { get; }

        /// <summary>Everything the system reports (statuses, remote users, video frames).</summary>
        RtcSystemCallbackEvents Events { get; }

        /// <summary>The devices in use; null for the system default.</summary>
        IReadonlySetting<RtcInputSource> CurrentAudioInputSource { get; }
        IReadonlySetting<RtcOutputSink> CurrentAudioOutputSink { get; }

        void Initialize(RtcInputSource audioInput, RtcOutputSink audioOutput, RtcInputSource videoInput, RtcModeEnum sendMode, RtcModeEnum recvMode);
        void Shutdown();

        /// <summary>Shuts the system down and starts it again with the same devices, channel and mute state.</summary>
        void ForceRestartSystem();

        void LocalUserEnter(string localConnectionId, string localUserId, string clientId, RtcAccessInfo accessInfo, RtcModeEnum sendPermitted, RtcModeEnum recvPermitted);
        void LocalUserExit();
        void SetSelfMuting(bool muteSelf);

        void ChangeAudioInputDevice(RtcInputSource device, Action<RtcInputSource> onChanged, Action<string> onError);
        void ChangeAudioOutputDevice(RtcOutputSink device, Action<RtcOutputSink> onChanged, Action<string> onError);
        void ChangeVideoInputDevice(RtcInputSource device, Action<RtcInputSource> onChanged, Action<string> onError);

        void FetchAudioInputOptions(Action<RtcInputSource[]> onFetched);
        void FetchAudioOutputOptions(Action<RtcOutputSink[]> onFetched);
        void FetchVideoInputOptions(Action<RtcInputSource[]> onFetched);

        void OverrideDirectLocalVideoSource(object source);
        void ProvideImageToImageVideoSource(IImage2D image);
    }
}
