using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using UnityHost;
using Velletra.EngineConnector;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;
using Xunit;

namespace Velletra.Tests.SystemProxyJobs
{
    /// <summary>
    /// Issue 14: file picking and screen capture through the system proxy, with the file browser
    /// and capturer the device wiring hands out (DeviceBasedInterfaceProvider, as
    /// DeviceImplementation takes them) and the client SystemProxyManagerScript connects.
    /// </summary>
    [Collection("UnityEngine")]
    public class FilePickAndCaptureViaProxyTests
    {
        static readonly TimeSpan Wait = TimeSpan.FromSeconds(10);

        [Fact]
        public void PickGivesThePathThenNullOnCancelAndTheWindowIsCaptured()
        {
            var picked = Path.Combine(Path.GetTempPath(), $"pick-{Guid.NewGuid():N}.png");
            File.WriteAllBytes(picked, new byte[] { 1, 2, 3 });
            var oldPort = Environment.GetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable);
            var host = new SystemProxyHost(0, new FilePicker(new[] { picked }, null));
            host.Start();
            try
            {
                Player.Reset();
                Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, host.Port.ToString());
                Singletons.Scheduler();
                Assert.NotNull(Assets.Scripts.SystemProxyManagerScript.Instance.SystemProxyClient);

                var browser = DeviceBasedInterfaceProvider.GetFileBrowser();
                var first = new TaskCompletionSource<string>();
                browser.OpenFileBrowser2D(FileSelectionCategoryEnum.ImagesAndGif, p => first.TrySetResult(p));
                Assert.Equal(Path.GetFullPath(picked), FramesUntil(first.Task));

                // The picker offers only files that exist: with the file gone the pick is a cancel.
                File.Delete(picked);
                var second = new TaskCompletionSource<string>();
                browser.OpenFileBrowser2D(FileSelectionCategoryEnum.ImagesAndGif, p => second.TrySetResult(p ?? "<null>"));
                Assert.Equal("<null>", FramesUntil(second.Task));

                // The host's one window can be captured, into an image file; a screen it lacks cannot.
                var capturer = Assert.IsAssignableFrom<IMultiCapturer>(DeviceBasedInterfaceProvider.GetCapturer());
                var window = Assert.Single(FramesUntil(capturer.GetCaptureOptions()).Options);
                var written = FramesUntil(capturer.Capture(window.Id));
                Assert.Equal(320, StbImageSharp.ImageResult.FromMemory(File.ReadAllBytes(written)).Width);
                File.Delete(written);
                var capture = capturer.Capture("screen-1");
                var error = Assert.ThrowsAny<Exception>(() => FramesUntil(capture));
                Assert.Contains("screen-1", error.Message);
            }
            finally
            {
                Player.Reset();
                Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, oldPort);
                host.Dispose();
                File.Delete(picked);
            }
        }

        /// <summary>Runs real-time frames (the replies are handled on the main thread) until the task ends.</summary>
        static T FramesUntil<T>(Task<T> task)
        {
            var clock = Stopwatch.StartNew();
            while (!task.IsCompleted && clock.Elapsed < Wait)
            {
                Player.Frame();
                Thread.Sleep(5);
            }
            Assert.True(task.IsCompleted, "no answer from the system proxy");
            return task.GetAwaiter().GetResult();
        }
    }
}
