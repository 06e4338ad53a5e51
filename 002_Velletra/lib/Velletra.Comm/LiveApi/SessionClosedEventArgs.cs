namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>Why a room connection ended, and whether connecting again may help.</summary>
    public class SessionClosedEventArgs
    {
        public SessionClosedEventArgs(bool shouldReconnect, string reason)
        {
            ShouldReconnect = shouldReconnect;
            Reason = reason;
        }

        public bool ShouldReconnect { get; }
        public string Reason { get; }
    }
}
