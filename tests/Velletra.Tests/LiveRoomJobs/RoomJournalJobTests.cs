using System;
using System.Threading.Tasks;
using UnityEngine;
using UnityHost;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.LiveRoomSystem;
using Velletra.Tests.Comm;
using Xunit;
using static Velletra.Tests.Comm.NotifyRoomListingTests;

namespace Velletra.Tests.LiveRoomJobs
{
    /// <summary>Issue 12, the room journal, as the app joins it: SessionController and the Undo/Redo buttons' SessionActions.</summary>
    [Collection("UnityEngine")]
    public class RoomJournalJobTests
    {
        private static RoomSystem Join(IScheduler s, RestApiEndpoint ep)
        {
            var rs = new RoomSystem(null, new RoomSystemEnvironment { Scheduler = s }, new RoomSystemOptions(),
                () => new SessionWebsocket(s), new JournalRequestInfo());
            s.InsertTaskImmediate(() => rs.InitializeConnection(ep, "r-demo"));
            return rs;
        }

        /// <summary>
        /// An object created through SessionController.PostOperation reaches a second client through the
        /// server stand-in; SessionActions.UndoModel removes it there and RedoModel brings it back.
        /// </summary>
        [Fact]
        public void PostedOperationReachesTheOtherClientAndUndoRedoFollow()
        {
            Player.Reset();
            var session = new GameObject("SessionController").AddComponent<SessionController>();
            try
            {
                Assert.True(Task.Run(() => Run(session)).Wait(TimeSpan.FromSeconds(60)), "timed out");
            }
            finally
            {
                UnityEngine.Object.DestroyImmediate(session.gameObject);
            }
        }

        private static async Task Run(SessionController session)
        {
            await using var server = await ServerFixture.Start();
            using var s = new ThreadScheduler("room-journal-job");
            var ep = await server.Login();
            var a = Join(s, ep);
            var b = Join(s, ep);
            try
            {
                Assert.True(await Eventually(s, () => a.LiveJournal.Loaded.Value && b.LiveJournal.Loaded.Value));
                ((Setting<RoomSystem>)session.RoomSystemSetting).Value = a;

                var box = PropertyDefs.ObjectsContainer.Push("job-box");
                LiveJournalObjectKeyedEntryWatcher<PropertyId, OpCreateObjectLive> seenByB = null;
                s.InsertTaskImmediate(() => seenByB = b.LiveJournal.GetObjectCreationReciever().GetMultiEntryWatcher<PropertyId, OpCreateObjectLive>(op => op.ObjectContextPath));

                s.InsertTaskImmediate(() => session.PostOperation(new OpCreateObjectLive(null, box, "u-alice", new ContentTypeWhiteboard())));
                Assert.True(await Eventually(s, () => seenByB.ActiveOps.ContainsKey(box) && session.UndoRedoStack.UndoCount == 1));

                s.InsertTaskImmediate(SessionActions.UndoModel);
                Assert.True(await Eventually(s, () => !seenByB.ActiveOps.ContainsKey(box) && session.UndoRedoStack.RedoableCommandsCounter.IsSet));

                s.InsertTaskImmediate(SessionActions.RedoModel);
                Assert.True(await Eventually(s, () => seenByB.ActiveOps.ContainsKey(box) && !session.UndoRedoStack.RedoableCommandsCounter.IsSet));
            }
            finally
            {
                s.InsertTaskImmediate(() => { a.Shutdown(); b.Shutdown(); });
                await Eventually(s, () => true, 2000);
            }
        }
    }
}
