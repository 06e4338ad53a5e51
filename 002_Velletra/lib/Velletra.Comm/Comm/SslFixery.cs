using System.Net;

namespace Velletra.Comm.Comm
{
    /// <summary>
    /// Makes the process offer current TLS versions to the server. Certificate checks stay on.
    /// </summary>
    public static class SslFixery
    {
        public static void Fix()
        {
#pragma warning disable SYSLIB0014
            ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12 | SecurityProtocolType.Tls13;
#pragma warning restore SYSLIB0014
        }
    }
}
