/*
 * Drives the running program through the export menu: a dropped cube is exported as a .holo file
 * and a placed whiteboard as a PNG, each confirmed on screen and checked on disk in the room's
 * exports folder.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Velletra.Example;
using Velletra.Tests.MaterialJobs;
using Velletra.Tests.PropertyJobs;
using Xunit;

namespace Velletra.Tests.CaptureJobs
{
    /// <summary>Capture and export: a model exported as a .holo, a board as an image (a window's capture and the F10 screenshot: ContentJobTests).</summary>
    [Collection("UnityEngine")]
    public class CaptureJobTests
    {
        [Fact]
        public void AModelIsExportedAsAHoloAndABoardAsAnImage()
        {
            using var program = Editing.Join();
            // One second back, so a file written in the same second as the test start still passes
            // the LastWriteTime checks.
            var started = DateTime.Now.AddSeconds(-1);
            var exports = Path.Combine(CollabPaths.ContentPath, "Exports", "Demo Space");

            var cube = Model.DropCube(program, new Vector2(Screen.width * 0.3f, Screen.height * 0.25f));
            Editing.ContextMenu(program, cube);
            Assert.True(ScreenReader.Click("Export"), program.Screen);
            Assert.True(program.RunUntilShown("Exported object to: " + exports), program.Screen);
            // Passes if any matching file was written during this run and is not empty.
            Assert.Contains(Directory.GetFiles(exports, "cube*.holo").Select(f => new FileInfo(f)), f => f.LastWriteTime >= started && f.Length > 0);
            Assert.True(ScreenReader.Click("Done"));
            // Waits for the dialog to close before the board is placed.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Export")), program.Screen);

            var board = Editing.PlaceWhiteboard(program);
            Editing.ContextMenu(program, board);
            Assert.True(ScreenReader.Click("Export"), program.Screen);
            Assert.True(program.RunUntilShown("Finished exporting board to: " + exports), program.Screen);
            // Single requires exactly one screenshot written during this run.
            var png = Directory.GetFiles(exports, "BoardScreenshot*.png").Select(f => new FileInfo(f)).Single(f => f.LastWriteTime >= started);
            var image = new Texture2D(1, 1);
            Assert.True(image.LoadImage(File.ReadAllBytes(png.FullName)));
            // The 16:9 board fills the image.
            Assert.Equal((2048, 1152), (image.width, image.height));
            Assert.True(ScreenReader.Click("Done"));
            program.Quit();
        }
    }
}
