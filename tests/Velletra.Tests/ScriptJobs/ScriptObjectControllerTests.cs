/*
 * Checks that a running script object given new script text runs the new script and stops it on
 * deactivation. A first script is dropped with ScriptJobTests.Drop and awaited, then SetupContent
 * loads a repeating timer script into the same controller. The test waits for the load task, then
 * for the second tick, deactivates the object and compares the journal's tick count across two
 * waits.
 */
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.HoloScript;
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Example;
using Velletra.Tests.PropertyJobs;
using Xunit;

namespace Velletra.Tests.ScriptJobs
{
    /// <summary>A running script object given new script text: the new script runs and stops with the object.</summary>
    [Collection("UnityEngine")]
    public class ScriptObjectControllerTests
    {
        [Fact]
        public void NewScriptTextWhileRunningStopsWhenTheObjectIsDeactivated()
        {
            using var program = Editing.Join();
            ScriptJobTests.Drop("first.js", "holo.on({ type: 'timer', seconds: 0.2 }, () => holo.set('name', 'First run'));", new Vector2(Screen.width * 0.3f, Screen.height * 0.25f));
            Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.ToOp().ToString().Contains("First run"), 60), program.Screen);

            // The running object is given new text, as a new load of its content does.
            var soc = UnityEngine.Object.FindObjectsOfType<ScriptObjectController>(true).Single();
            // The new script writes through the same property container, so its name updates land
            // on the same object.
            var props = soc.GetComponent<LiveScriptController>().OriginatingPropertyContainer;
            var text = Encoding.UTF8.GetBytes("var n = 0; holo.on({ type: 'timer', seconds: 0.2, repeat: true }, () => holo.set('name', 'Tick ' + (++n)));");
            var load = soc.SetupContent(new MemoryStream(text), text.Length, null, new NotifyScriptMetadata { ModuleName = "second", ModuleVersion = "1.0.0" }, props, null);
            Assert.True(program.RunUntil(() => load.IsCompleted), program.Screen);
            // Tick 2 shows the timer repeats instead of firing once.
            Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.ToOp().ToString().Contains("Tick 2")), program.Screen);

            // Deactivated, as removing the object does: the ticks stop.
            soc.Deactivate();
            // The first one-second wait lets updates already underway reach the journal before
            // counting.
            program.RunUntil(() => false, 1);
            var ticks = Editing.Journal(program).OfType<OpPropertyUpdateLive>().Count(op => op.ToOp().ToString().Contains("Tick"));
            program.RunUntil(() => false, 2);
            // At a 0.2 second interval, a script still running would add about ten ticks in these
            // two seconds.
            Assert.Equal(ticks, Editing.Journal(program).OfType<OpPropertyUpdateLive>().Count(op => op.ToOp().ToString().Contains("Tick")));
            program.Quit();
        }
    }
}
