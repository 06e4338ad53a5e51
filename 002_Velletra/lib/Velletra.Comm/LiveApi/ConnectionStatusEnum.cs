namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>The state of the live room socket link.</summary>
    public enum ConnectionStatusEnum
    {
        Disconnected,
        SettingUp,
        Running,
        Connected,
        Failed,
        RetriesFailed,
        ErrorMismatchedVersion,
    }
}
