namespace Velletra.RtcCommon
{
    /// <summary>
    /// The media connection to one remote user: its state, the level of the audio received from
    /// that user (0 to 1), the route, traffic in bytes and how long it has been live.
    /// </summary>
    public class RemoteUserReportInfo
    {
        public string ConnectionId;
        public RtcConnectionStatus Status;
        public float Volume;
        public RtcConnectionMethod Method;
        public long SentBytes;
        public long ReceivedBytes;
        public float LiveTimeSeconds;
    }
}
