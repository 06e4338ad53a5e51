namespace Velletra.Comm.Comm
{
    /// <summary>What the client tells the server about itself: device, application, engine and OS.</summary>
    public class ClientProvidedIntegrationInfo
    {
        public string DeviceId { get; set; }
        public string DeviceMode { get; set; }
        public string ApplicationId { get; set; }
        public string ApplicationVersion { get; set; }
        public string EngineId { get; set; }
        public string EngineVersion { get; set; }
        public string OperatingSystemId { get; set; }
        public string OperatingSystemVersion { get; set; }
    }
}
