using System;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// Keeping a room connection up: when the link drops, it is tried again after a growing pause
    /// (1, 2, 4, 8, 16 seconds); journal entries made meanwhile wait and are sent once connected
    /// again. After the last attempt fails the connection is given up.
    /// </summary>
    public class ServerMaintainedConnection
    {
        public const int MaxAttempts = 5;

        /// <summary>The link dropped or an attempt failed; the next attempt follows in this many seconds.</summary>
        public event Action<float> ConnectionFail;
        /// <summary>An attempt (1-based) starts.</summary>
        public event Action<int> AttemptingToConnect;
        public event Action ConnectionSuccess;
        public event Action ConnectionFinalAttemptFailed;
        /// <summary>How many journal entries wait to be sent.</summary>
        public event Action<int> UnsentJournalEntriesCountChanged;

        internal Action ForceAttempt;

        public int Attempt { get; internal set; }

        /// <summary>The pause before attempt <paramref name="attempt"/> (1-based).</summary>
        public static float DelayBefore(int attempt) => (float)Math.Pow(2, Math.Max(0, attempt - 1));

        /// <summary>Tries now instead of waiting for the pause to end.</summary>
        public void ForceReconnectionAttempt() => ForceAttempt?.Invoke();

        internal void RaiseFail(float seconds) => ConnectionFail?.Invoke(seconds);
        internal void RaiseAttempt(int n) => AttemptingToConnect?.Invoke(n);
        internal void RaiseSuccess() => ConnectionSuccess?.Invoke();
        internal void RaiseFinalFail() => ConnectionFinalAttemptFailed?.Invoke();
        internal void RaiseUnsent(int n) => UnsentJournalEntriesCountChanged?.Invoke(n);
    }
}
