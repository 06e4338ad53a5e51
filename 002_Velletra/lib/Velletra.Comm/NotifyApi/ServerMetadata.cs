namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>Facts about the server shown to users: region, a message from the operators.</summary>
    public class ServerMetadata
    {
        public string Region { get; set; }
        public string UserMessage { get; set; }
        public string ServerVersion { get; set; }
    }
}
