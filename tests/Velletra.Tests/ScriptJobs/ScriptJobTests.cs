/*
 * Runs dropped script files in the demo space and checks their effects in the room's journal, on
 * screen and in the log. Both tests join through Editing.Join and drop a cube with Model.DropCube
 * to serve as the interaction target, then drop a script beside it with Drop. Each script first
 * sets the name from a 0.2 second timer, and the test waits for that update in the journal, so
 * later clicks and pointer moves only start once the script is running.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Tests.MaterialJobs;
using Velletra.Tests.PropertyJobs;
using Xunit;

namespace Velletra.Tests.ScriptJobs
{
    /// <summary>Scripts and links: a dropped script's timer, click and property triggers, its dialog, link and space jump; a broken script's error.</summary>
    [Collection("UnityEngine")]
    public class ScriptJobTests
    {
        /// <summary>
        /// The triggers chain: a click on the target opens a dialog, whose OK sets the name to
        /// 'Lamp lit'. The property trigger ignores every other name value, so only that step opens
        /// the link and asks to jump to r-workshop.
        /// </summary>
        private const string Lamp = @"
holo.on({ type: 'timer', seconds: 0.2 }, () => holo.set('name', 'Timer rang'));
holo.on({ type: 'interaction', target: '../*', interactionType: 'interact', enable2dInteractions: true }, () => holo.okDialog('The lamp was clicked', 'Lamp', () => holo.set('name', 'Lamp lit')));
holo.on({ type: 'property', property: 'name' }, () => {
    if (holo.get('name') !== 'Lamp lit') return;
    holo.openUrl('http://127.0.0.1/lamp');
    holo.openSpace('r-workshop', 'Go to {name}?');
});";

        [Fact]
        public void DroppedScriptRunsOnTimerClickAndPropertyAndABrokenOneReportsItsError()
        {
            var opened = new ConcurrentQueue<string>();
            // 21 is the length of "Application.OpenURL: ", so the queue holds just the URL. The
            // queue is concurrent because the threaded log event need not be raised on the test's
            // thread.
            Application.LogCallback log = (m, s, t) => { if (m.StartsWith("Application.OpenURL: ")) opened.Enqueue(m.Substring(21)); };
            // Subscribed before joining so that the link opened later is caught; the finally block
            // removes the handler from the static event even when an assertion throws.
            Application.logMessageReceivedThreaded += log;
            try
            {
                using var program = Editing.Join();
                var cube = Model.DropCube(program, new Vector2(Screen.width * 0.6f, Screen.height * 0.25f));
                Drop("lamp.js", Lamp, new Vector2(Screen.width * 0.3f, Screen.height * 0.25f));
                // 60 seconds leaves room for the dropped file to load and start before the first
                // update arrives.
                Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.ToOp().ToString().Contains("Timer rang"), 60), program.Screen);

                // The interaction trigger uses the 'interact' type, so the click has to be made in
                // Interact mode.
                Assert.True(ScreenReader.Click("Interact"));
                Editing.Click(Editing.OnScreen(cube));
                Assert.True(program.RunUntilShown("The lamp was clicked"), program.Screen);
                Assert.True(ScreenReader.Click("OK"));
                // The dialog shows the space's name, Workshop, in place of {name}.
                Assert.True(program.RunUntilShown("Go to Workshop?"), program.Screen);
                // Exactly one link has been opened by the time the jump question shows.
                Assert.Equal(new[] { "http://127.0.0.1/lamp" }, opened);
                Assert.True(ScreenReader.Click("Jump"));
                // The jump counts as done when the screen no longer shows Demo Space or the Jump
                // button, and shows Workshop with Exit Space.
                Assert.True(program.RunUntil(() => !program.Screen.Contains("Demo Space") && !program.Screen.Contains("Jump") && program.Screen.Contains("Workshop") && program.Screen.Contains("[button Exit Space]")), program.Screen);

                Drop("broken.js", "holo.set('name', ;", new Vector2(Screen.width * 0.3f, Screen.height * 0.25f));
                // Alerts is clicked again on each frame until the button exists and the click
                // succeeds.
                Assert.True(program.RunUntil(() => ScreenReader.Click("Alerts"), 60), program.Screen);
                Assert.True(program.RunUntilShown("Could not prepare script: Unexpected token ';'"), program.Screen);
                program.Quit();
            }
            finally
            {
                Application.logMessageReceivedThreaded -= log;
            }
        }

        /// <summary>A script's point trigger fires when the pointer moves onto its target in Interact, with no button pressed.</summary>
        [Fact]
        public void PointTriggerFiresWhenThePointerMovesOntoTheObject()
        {
            using var program = Editing.Join();
            var cube = Model.DropCube(program, new Vector2(Screen.width * 0.6f, Screen.height * 0.25f));
            Drop("pointer.js", @"
holo.on({ type: 'timer', seconds: 0.2 }, () => holo.set('name', 'Pointer ready'));
holo.on({ type: 'interaction', target: '../*', interactionType: 'point', enable2dInteractions: true }, () => holo.set('name', 'Pointed at'));", new Vector2(Screen.width * 0.3f, Screen.height * 0.25f));
            Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.ToOp().ToString().Contains("Pointer ready"), 60), program.Screen);

            Assert.True(ScreenReader.Click("Interact"));
            HostInput.SetMousePosition(Editing.OnScreen(cube));
            Player.Frame();
            Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.ToOp().ToString().Contains("Pointed at")), program.Screen);
            program.Quit();
        }

        internal static void Drop(string name, string text, Vector2 at)
        {
            // A new temporary folder for each drop, so the same file name can be dropped more than
            // once.
            var dir = Directory.CreateTempSubdirectory("velletra-script").FullName;
            File.WriteAllText(Path.Combine(dir, name), text);
            // The pointer is parked at the drop point for a frame before the file path reaches the
            // drag-and-drop hook.
            HostInput.SetMousePosition(at);
            Player.Frame();
            B83.Win32.UnityDragAndDropHook.DropFiles(new List<string> { Path.Combine(dir, name) }, new B83.Win32.POINT(0, 0));
        }
    }
}
