/*
 * Sets up a video board on a bare root, loads it once and waits, then loads it again with a task
 * cancelled beforehand and a progress display bound to that task's progress. The first load has to
 * finish so the board exists before the second one arrives. The checks are that the cancelled load
 * still completes successfully, leaves the status Complete and removes the progress object.
 */
using Assets.Scripts.ObjectsSystem;
using UnityEngine;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.Tests.PresenceJobs;
using Xunit;

namespace Velletra.Tests.ContentJobs
{
    /// <summary>A video board whose new load is cancelled before it fetches: it ends Complete and its progress display is gone.</summary>
    [Collection("UnityEngine")]
    public class VideoObjectManagerTests
    {
        [Fact]
        public void ALoadCancelledBeforeItsFetchEndsCompleteAndShutsItsProgress()
        {
            using var program = Presence.Join();
            var root = new GameObject("Video");
            root.AddComponent<ObjectTypeIdentifier>();
            var props = new PropertySetManager();
            // The same property id, operation id, root and property set are given to the progress
            // manager below, so both work on one object.
            var video = new VideoObjectManager(new PropertyId("video-test"), new OperationIdLive("video-test-op"), root, props);
            var ndo = new NotifyDataObject("clip", new NotifyObjectData { name = "clip.mp4", filename = "clip.mp4" }, () => null, () => null);
            var first = video.Setup(new ContentTypeId("clip"), ndo, new ProcessTask<bool>("first"), null);
            // The board root is created by this first load, which the reuse below relies on.
            Assert.True(program.RunUntil(() => first.IsCompleted), program.Screen);
            Assert.NotNull(video.BoardRoot);

            // Loaded again on the same board, with the load already cancelled.
            var cancelled = new ProcessTask<bool>("cancelled");
            cancelled.Cancel();
            var progress = new ProgressObjectManager(new PropertyId("video-test"), new OperationIdLive("video-test-op"), root, props);
            progress.Setup(cancelled.Progress);
            // Checked here so that the null at the end shows the cancelled video load removed the
            // display.
            Assert.NotNull(progress.ProgressOb);
            var again = video.Setup(new ContentTypeId("clip"), ndo, cancelled, progress);
            Assert.True(program.RunUntil(() => again.IsCompleted), program.Screen);
            // When there is no exception, the failure message falls back to "cancelled".
            Assert.True(again.IsCompletedSuccessfully, again.Exception?.ToString() ?? "cancelled");
            Assert.Equal(ObjectLoadStatusEnum.Complete, video.Status.Value);
            Assert.Null(progress.ProgressOb);
            program.Quit();
        }
    }
}
