using System.Linq;
using UnityEngine;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Tests.LibraryJobs;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>An AR tracker placed from the room's content menu (Context Main).</summary>
    [Collection("UnityEngine")]
    public class ArTrackerTests
    {
        [Fact]
        public void TrackerPlacedFromTheContentMenuReachesTheJournal()
        {
            using var uploads = new Uploads();
            using var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();

            // A right click on the floor opens Context Main; AR Tracker opens the tracker library, whose Add File uploads a 3x2 PNG as a tracker.
            var floor = new Vector2(Screen.width * 0.6f, Screen.height * 0.35f);
            // The right click waits until the Controls text has left the screen.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Controls")), program.Screen);
            Presence.ClickAt(floor, 1);
            Assert.True(program.RunUntil(() => ScreenReader.Click("AR Tracker")), program.Screen);
            Assert.True(program.RunUntilShown("AR Trackers Library"), program.Screen);
            Assert.True(program.RunUntilShown("[button Add File]"), program.Screen);
            uploads.AddFile(program, "marker.png", LibraryJobTests.Red);
            // Single fails the test if the upload stored zero files, or more than one, named
            // marker.png.
            var marker = program.Data.objects.Single(o => o.filename == "marker.png");
            Assert.Equal(ObjectUsageEnumRest.ARTracker, marker.usage);
            Assert.True(program.RunUntil(() => ScreenReader.Click("marker")), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Select Tracker")), program.Screen);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("AR Trackers Library")), program.Screen);
            Presence.ClickAt(floor);

            // The placement is confirmed by the exact arTracker fragment with the uploaded file's
            // id in the presence journal, whose entries form the failure message.
            Assert.True(program.RunUntil(() => Presence.Journal(program).Any(op => op.Contains("\"arTracker\": { \"contentId\": \"" + marker._id + "\" }"))), string.Join("\n", Presence.Journal(program)));
            // The texture check takes 10 as its wait limit; on failure it lists every tracker
            // component's content id and texture.
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ArTrackerComponent>().Any(t => t.ContentId == marker._id && t.Texture != null), 10), string.Join(",", UnityEngine.Object.FindObjectsOfType<ArTrackerComponent>().Select(t => t.ContentId + " " + t.Texture)));
            program.Quit();
        }
    }
}
