using Velletra.Comm.Comm;

namespace Velletra.Comm
{
    /// <summary>
    /// The build's identity, set once at start: the product id the server checks the release of,
    /// the storage folder name, and branding switches.
    /// </summary>
    public static class IntegrationInfo
    {
        public static ClientProvidedIntegrationInfo Info { get; private set; } = new ClientProvidedIntegrationInfo();
        public static string VelletraProductId { get; set; }
        public static string ApplicationStorageFolderName { get; set; }
        public static bool OnPremisesBuild { get; set; }
        public static bool UseScreenNameAsUserIdent { get; set; }
        public static string WhitelabelForSubdomain { get; set; }

        public static void AssignIntegrationInfo(ClientProvidedIntegrationInfo info)
        {
            Info = info ?? new ClientProvidedIntegrationInfo();
        }
    }
}
