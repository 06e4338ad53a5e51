namespace Velletra.RtcCommon
{
    /// <summary>
    /// How much media a user sends or receives. The values cross to the native side as ints.
    /// </summary>
    public enum RtcModeEnum
    {
        /// <summary>No media.</summary>
        None = 0,
        /// <summary>Media as a secondary participant (the default for a room member).</summary>
        Secondary = 1,
        /// <summary>Media as the primary participant (a presenter).</summary>
        Primary = 2,
    }

    /// <summary>
    /// The state of a media connection, from creation to its end. The values cross to the native
    /// side as ints.
    /// </summary>
    public enum RtcConnectionStatus
    {
        New,
        Initializing,
        Connecting,
        Connected,
        Negotiating,
        Establishing,
        Established,
        Started,
        Failing,
        Failed,
        Closed,
        Terminated,
        Disabled,
        Unavailable,
    }

    /// <summary>How a media connection reaches its peer.</summary>
    public enum RtcConnectionMethod
    {
        Unknown,
        /// <summary>Straight to the peer or the media server.</summary>
        Direct,
        /// <summary>Through a relay server.</summary>
        Relayed,
    }

    /// <summary>Whether a screen or window can be captured now.</summary>
    public enum ECaptureAvailability
    {
        /// <summary>Can be captured.</summary>
        Ready,
        /// <summary>Can be captured (a capturer reports a window it can capture as Ready or as Capturing).</summary>
        Capturing = Ready,
        /// <summary>A minimised window: nothing to capture until it is restored.</summary>
        Minimized,
        /// <summary>Covered by other windows, so a capture would show them.</summary>
        Obscured,
    }
}
