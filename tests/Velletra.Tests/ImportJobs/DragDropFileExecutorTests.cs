using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityHost;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.ImportJobs
{
    /// <summary>A dropped file whose upload the server refuses.</summary>
    [Collection("UnityEngine")]
    public class DragDropFileExecutorTests
    {
        [Fact]
        public void DroppedFileWhoseUploadFailsIsReportedAndLeavesNoPlaceholder()
        {
            using var program = Presence.Join();
            // An empty file: the server refuses its upload ("No file was sent").
            var file = Path.Combine(Directory.CreateTempSubdirectory("velletra-drop").FullName, "empty.pdf");
            File.WriteAllBytes(file, new byte[0]);
            HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Player.Frame();
            B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { file }, new B83.Win32.POINT(0, 0));
            Assert.True(program.RunUntilShown("Failed To Upload File"), program.Screen);
            // The progress placeholder of the upload is gone from the room.
            Assert.True(program.RunUntil(() => Object.FindObjectsOfType<Velletra.UI.Content.ProgressDisplay>().Length == 0), program.Screen);
            program.Quit();
        }
    }
}
