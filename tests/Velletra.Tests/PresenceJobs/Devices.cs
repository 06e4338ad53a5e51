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
        public readonly SystemProxyHost Host = new SystemProxyHost(0, new FilePicker(null, null));
        private readonly string oldPort = Environment.GetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable);

        public Devices()
        {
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
