using Velletra.Base.Settings;
using Velletra.RtcCommon;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>The local user's voice state: muted, and how loud the microphone currently is (0..1).</summary>
    public class LocalUserRtc
    {
        public ISetting<bool> Muted { get; } = new Setting<bool>(false);
        public ISetting<float> CurrentTransmittingVolume { get; } = new Setting<float>(0f);
    }

    /// <summary>A remote user's voice link as this client has it: state, loudness heard (0..1).</summary>
    public class RemoteUserRtc
    {
        public ISetting<bool> Muted { get; } = new Setting<bool>(false);
        public ISetting<float> CurrentReceivingVolume { get; } = new Setting<float>(0f);
        public ISetting<RtcConnectionStatus> ConnectionStatus { get; } = new Setting<RtcConnectionStatus>(RtcConnectionStatus.New);
    }
}
