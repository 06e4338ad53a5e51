namespace Velletra.RtcCommon
{
    /// <summary>
    /// What the RTC system needs to join the room's media channel: the media server's endpoint,
    /// its application name and the channel token the Velletra server issued for this user.
    /// </summary>
    public class RtcAccessInfo
    {
        public string liveSwitchEndpoint;
        public string liveSwitchApplicationName;
        public string channelAuthToken;
    }
}
