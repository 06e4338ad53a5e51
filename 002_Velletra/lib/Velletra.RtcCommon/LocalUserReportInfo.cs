namespace Velletra.RtcCommon
{
    /// <summary>
    /// The local user's media state: the level of the audio being sent (0 to 1) and the devices in
    /// use (null for the default or none).
    /// </summary>
    public class LocalUserReportInfo
    {
        public float Volume;
        public RtcInputSource CurrentInput;
        public RtcOutputSink CurrentOutput;
        public RtcInputSource CurrentVideoInput;
    }
}
