namespace Velletra.LiveRoomSystem
{
    /// <summary>How a room system takes in the journal the server sends on connecting.</summary>
    public class JournalRequestInfo
    {
        /// <summary>Also show the previews the server kept for the room (the others' pending edits).</summary>
        public bool IncludeStoredTransients { get; set; } = true;
    }
}
