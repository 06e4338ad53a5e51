/*
 * Checks that without a system proxy the client fails to connect and the RTC context, built on the
 * unavailable system, still answers its callbacks: an empty list of audio outputs and an error
 * when changing the output device.
 */
using System;
using System.Net;
using System.Net.Sockets;
using Velletra.RtcCommon;
using Velletra.SystemProxy;
using Xunit;

namespace Velletra.Tests.SystemProxy
{
    /// <summary>
    /// The app's system proxy client where no system proxy runs.
    /// </summary>
    public class SystemProxyClientTests
    {
        [Fact]
        public void WithoutAProxyRtcFallsBackToUnavailable()
        {
            // Opening a listener on port 0 and stopping it yields a port that was free a moment
            // ago, so nothing should accept a connection there within the one-second timeout.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Assert.Null(SystemProxyClientCommon.TryConnect(freePort, TimeSpan.FromSeconds(1)));

            var rtc = new RtcContext(new RtcSystemUnavailable(), null);
            rtc.Initialize(null, null, null, RtcModeEnum.Secondary, RtcModeEnum.Secondary);
            RtcOutputSink[] outputs = null;
            string error = null;
            // Both calls report through callbacks; the assertions expect an empty array rather
            // than null, and the error callback rather than the success one.
            rtc.FetchAudioOutputOptions(o => outputs = o);
            rtc.ChangeAudioOutputDevice(new RtcOutputSink { Id = "spk", Name = "Speaker" }, d => { }, e => error = e);
            Assert.Empty(outputs);
            Assert.NotNull(error);
        }
    }
}
