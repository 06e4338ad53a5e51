using System;
using System.Linq;
using UnityEngine;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>Job 48: an AR tracker placed from the room's content menu (Context Main).</summary>
    [Collection("UnityEngine")]
    public class ArTrackerTests
    {
        [Fact]
        public void TrackerPlacedFromTheContentMenuReachesTheJournal()
        {
            using var program = new RunningProgram();
            // An image the user uploaded to the AR tracker library earlier, with the assets an upload leaves.
            var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAMAAAACCAYAAACddGYaAAAAEUlEQVR4nGP4z8DwH4YZkDkAm34L9XKwuTwAAAAASUVORK5CYII=");
            var marker = new NotifyObjectData { _id = "img-marker", name = "marker", filename = "marker.png", creatorId = "u-alice", objectCategory = (int)ObjectCategoryEnum.Image,
                usage = ObjectUsageEnumRest.ARTracker, members = { new NotifyObjectMemberData { entityId = "u-alice", entityType = "User", access = "Owner" } } };
            foreach (var asset in new[] { ObjectAssetIdentifier.SimpleCanonical, new ObjectAssetIdentifier(ObjectAssetCategoryEnum.BaseQuality) })
                marker.assets[asset.ToKey()] = new ObjectAssetDataInfo { assetCategory = asset.assetCategory, key = asset.ToKey(), filename = "marker.png", length = png.Length, contentType = "image/png", url = program.Data.StoreFile("marker.png", "image/png", png) };
            program.Data.objects.Add(marker);
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();

            // A right click on the floor opens Context Main; AR Tracker opens the tracker library.
            var floor = new Vector2(Screen.width * 0.6f, Screen.height * 0.35f);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Controls")), program.Screen);
            Presence.ClickAt(floor, 1);
            Assert.True(program.RunUntil(() => ScreenReader.Click("AR Tracker")), program.Screen);
            Assert.True(program.RunUntilShown("AR Trackers Library"), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("marker")), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click("Select Tracker")), program.Screen);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("AR Trackers Library")), program.Screen);
            Presence.ClickAt(floor);

            Assert.True(program.RunUntil(() => Presence.Journal(program).Any(op => op.Contains("\"arTracker\": { \"contentId\": \"img-marker\" }"))), string.Join("\n", Presence.Journal(program)));
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectsOfType<ArTrackerComponent>().Any(t => t.ContentId == "img-marker" && t.Texture != null), 10), string.Join(",", UnityEngine.Object.FindObjectsOfType<ArTrackerComponent>().Select(t => t.ContentId + " " + t.Texture)));
            program.Quit();
        }
    }
}
