namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>The state of the notify socket link.</summary>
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
