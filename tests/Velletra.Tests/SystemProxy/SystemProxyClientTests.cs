using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Velletra.Comm.Content;
using Velletra.RtcCommon;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;
using Xunit;

namespace Velletra.Tests.SystemProxy
{
    /// <summary>
    /// The app's system proxy client against the system proxy stand-in (a host without devices).
    /// </summary>
    public class SystemProxyClientTests : IDisposable
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(5);
        readonly string pickedFile = Path.Combine(Path.GetTempPath(), $"pick-{Guid.NewGuid():N}.png");
        readonly SystemProxyHost host;
        readonly SystemProxyClientCommon client;

        public SystemProxyClientTests()
        {
            File.WriteAllBytes(pickedFile, new byte[] { 1 });
            host = new SystemProxyHost(0, new FilePicker(new[] { pickedFile }, null));
            host.Start();
            client = SystemProxyClientCommon.TryConnect(host.Port, Wait);
        }

        public void Dispose()
        {
            client?.Dispose();
            host.Dispose();
            File.Delete(pickedFile);
        }

        static T Await<T>(TaskCompletionSource<T> tcs)
        {
            Assert.True(tcs.Task.Wait(Wait), "no answer");
            return tcs.Task.Result;
        }

        [Fact]
        public void DeviceListsAndChangesGoThroughTheProxy()
        {
            var rtc = new RtcContext(new RtcSystemViaProxy(client), null);
            var saved = new RtcInputSource { Id = "mic-1", Name = "Headset" };
            rtc.Initialize(saved, null, null, RtcModeEnum.Secondary, RtcModeEnum.Secondary);

            var inputs = new TaskCompletionSource<RtcInputSource[]>();
            rtc.FetchAudioInputOptions(o => inputs.TrySetResult(o));
            Assert.Equal(new[] { HostDevices.Microphone }, Await(inputs));

            var refused = new TaskCompletionSource<string>();
            rtc.ChangeAudioInputDevice(new RtcInputSource { Id = "cam-9", Name = "Other" }, d => refused.TrySetResult("changed"), e => refused.TrySetResult(e));
            Assert.Contains("Other", Await(refused));
            Assert.Equal(saved, rtc.CurrentAudioInputSource.Value);

            var changed = new TaskCompletionSource<bool>();
            rtc.ChangeAudioInputDevice(HostDevices.Microphone, d => changed.TrySetResult(true), e => changed.TrySetResult(false));
            Assert.True(Await(changed));
            Assert.Equal(HostDevices.Microphone, rtc.CurrentAudioInputSource.Value);

            var toDefault = new TaskCompletionSource<bool>();
            rtc.ChangeAudioInputDevice(null, d => toDefault.TrySetResult(true), e => toDefault.TrySetResult(false));
            Assert.True(Await(toDefault));
            Assert.Null(rtc.CurrentAudioInputSource.Value);
            rtc.Shutdown();
        }

        [Fact]
        public void FilePickAnswersTheRequestWithTheGivenFile()
        {
            var answer = new TaskCompletionSource<SFileBrowserResult>();
            var req = new CRequestFileBrowser { title = "Select File" };
            req.fileFilters.Add(new FileTypesSet { description = "Images", fileFilters = new List<string> { "*.jpg", "*.png" } });
            client.Socket.GetReceiveEvent<SFileBrowserResult>().Event += (r, a, p) =>
            {
                if (r.requestId == req.requestId)
                    answer.TrySetResult(r);
            };
            Assert.True(client.Send(req));

            var result = Await(answer);
            Assert.Equal(SFileBrowserResult.FileBrowserResultEnum.OK, result.result);
            Assert.Equal(new[] { pickedFile }, result.filenames);
        }

        [Fact]
        public void WithoutAProxyRtcFallsBackToUnavailable()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var freePort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Assert.Null(SystemProxyClientCommon.TryConnect(freePort, TimeSpan.FromSeconds(1)));

            var rtc = new RtcContext(new RtcSystemUnavailable(), null);
            rtc.Initialize(null, null, null, RtcModeEnum.Secondary, RtcModeEnum.Secondary);
            RtcOutputSink[] outputs = null;
            string error = null;
            rtc.FetchAudioOutputOptions(o => outputs = o);
            rtc.ChangeAudioOutputDevice(new RtcOutputSink { Id = "spk", Name = "Speaker" }, d => { }, e => error = e);
            Assert.Empty(outputs);
            Assert.NotNull(error);
        }
    }
}
