using System;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// The system proxy stand-in (this machine's microphone, speaker, camera and window) on a free
    /// port where a program started after it looks for it.
    /// </summary>
    public sealed class Devices : IDisposable
    {
        public readonly SystemProxyHost Host;
        private readonly string oldPort = Environment.GetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable);

        /// <param name="picks">The files its file picker answers with.</param>
        public Devices(params string[] picks)
        {
            Host = new SystemProxyHost(0, new FilePicker(picks, null));
            Host.Start();
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, Host.Port.ToString());
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, oldPort);
            Host.Dispose();
        }
    }
}
