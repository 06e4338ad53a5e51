namespace Velletra.Comm.Comm
{
    /// <summary>The state of a live or notify socket link.</summary>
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
