namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>A product the server knows (this client, the importers...) and its releases.</summary>
    public class Product
    {
        public class Release
        {
            public string Version { get; set; }
            public string Url { get; set; }
            public string UpdateMessage { get; set; }
        }

        public string ProductId { get; set; }
        public string Name { get; set; }
        public Release CurrentRelease { get; set; }
        /// <summary>Clients older than this must update before they may log in.</summary>
        public Release MinimumRelease { get; set; }
    }
}
