using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.SystemProxy;
using Velletra.SystemProxyStandIn;
using Velletra.Tests.MaterialJobs;
using Velletra.Tests.PropertyJobs;
using Xunit;

namespace Velletra.Tests.CaptureJobs
{
    /// <summary>Capture and export (42): a window captured through the Capture Menu; a model exported as a .holo, a board as an image, the view as a screenshot (F10).</summary>
    [Collection("UnityEngine")]
    public class CaptureJobTests
    {
        [Fact]
        public void WindowPickedInTheCaptureMenuIsUploadedAndPlaced()
        {
            var oldPort = Environment.GetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable);
            using var proxy = new SystemProxyHost(0, new FilePicker(new string[0], null));
            proxy.Start();
            Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, proxy.Port.ToString());
            try
            {
                using var program = Editing.Join();
                var before = program.Data.objects.Count;
                Assert.True(ScreenReader.Click("Window Screenshot"), program.Screen);
                Assert.True(program.RunUntil(() => ScreenReader.Click("Stand-in Window")), program.Screen);
                Assert.True(program.RunUntil(() => !program.Screen.Contains("Choose a window to capture")), program.Screen);
                Editing.Click(new Vector2(Screen.width * 0.6f, Screen.height * 0.3f));
                Assert.True(program.RunUntil(() => program.Data.objects.Count > before), program.Screen);
                var image = program.Data.objects.Last();
                Assert.StartsWith("capture-", image.filename);
                Assert.True(Editing.Posted<OpCreateObjectLive>(program, op => (op.ObjectType as ContentTypeId)?.ContentId == image._id), program.Screen);
                program.Quit();
            }
            finally
            {
                Environment.SetEnvironmentVariable(SystemProxyClientCommon.PortEnvironmentVariable, oldPort);
            }
        }

        [Fact]
        public void BoardImageModelFileAndScreenshotAreWritten()
        {
            using var program = Editing.Join();
            var started = DateTime.Now.AddSeconds(-1);
            var exports = Path.Combine(CollabPaths.ContentPath, "Exports", "Demo Space");

            var cube = Model.DropCube(program, new Vector2(Screen.width * 0.3f, Screen.height * 0.25f));
            Editing.ContextMenu(program, cube);
            Assert.True(ScreenReader.Click("Export"), program.Screen);
            Assert.True(program.RunUntilShown("Exported object to: " + exports), program.Screen);
            Assert.Contains(Directory.GetFiles(exports, "cube*.holo").Select(f => new FileInfo(f)), f => f.LastWriteTime >= started && f.Length > 0);
            Assert.True(ScreenReader.Click("Done"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Export")), program.Screen);

            var board = Editing.PlaceWhiteboard(program);
            Editing.ContextMenu(program, board);
            Assert.True(ScreenReader.Click("Export"), program.Screen);
            Assert.True(program.RunUntilShown("Finished exporting board to: " + exports), program.Screen);
            var png = Directory.GetFiles(exports, "BoardScreenshot*.png").Select(f => new FileInfo(f)).Single(f => f.LastWriteTime >= started);
            var image = new Texture2D(1, 1);
            Assert.True(image.LoadImage(File.ReadAllBytes(png.FullName)));
            // The 16:9 board fills the image.
            Assert.Equal((2048, 1152), (image.width, image.height));
            Assert.True(ScreenReader.Click("Done"));

            HostInput.SetKey(KeyCode.F10, true);
            Player.Frame();
            HostInput.SetKey(KeyCode.F10, false);
            Assert.True(program.RunUntil(() => Directory.Exists(CollabPaths.ScreenshotsPath) && Directory.GetFiles(CollabPaths.ScreenshotsPath, "Screenshot*.jpg").Any(f => File.GetLastWriteTime(f) >= started)), program.Screen);
            program.Quit();
        }
    }
}
