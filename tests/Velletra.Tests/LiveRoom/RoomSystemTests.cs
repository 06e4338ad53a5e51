using System;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.LiveRoomSystem;
using Velletra.Tests.Comm;
using Xunit;
using static Velletra.Tests.Comm.NotifyRoomListingTests;

namespace Velletra.Tests.LiveRoom
{
    /// <summary>Two clients in one room on the server stand-in: edits, previews, undo and redo reach both.</summary>
    public class RoomSystemTests
    {
        private static RoomSystem Join(IScheduler s, RestApiEndpoint ep)
        {
            var rs = new RoomSystem(null, new RoomSystemEnvironment { Scheduler = s }, new RoomSystemOptions(),
                () => new SessionWebsocket(s), new JournalRequestInfo());
            s.InsertTaskImmediate(() => rs.InitializeConnection(ep, "r-demo"));
            return rs;
        }

        private static string Name(RoomSystem rs, PropertyId obj)
        {
            var v = rs.PropertiesRoot.SearchForStringProperty(obj.Push("name")).Current.Value;
            return v.Error == null ? v.Value : null;
        }

        private static void Post(IScheduler s, RoomSystem rs, OpLive op) => s.InsertTaskImmediate(() => rs.LiveOpsSys.Create(op).PostAndComplete());

        [Fact]
        public async Task CreateRenameUndoAndRedoReachTheOtherClient()
        {
            await using var server = await ServerFixture.Start();
            using var s = new ThreadScheduler("room-test");
            var ep = await server.Login();
            var a = Join(s, ep);
            var b = Join(s, ep);
            Assert.True(await Eventually(s, () => a.LiveJournal.Loaded.Value && b.LiveJournal.Loaded.Value));
            Assert.Equal("Demo Space", b.ConnectedRoom.Value.V1.Name);

            var box = PropertyDefs.ObjectsContainer.Push("box");
            LiveJournalObjectKeyedEntryWatcher<PropertyId, OpCreateObjectLive> seenByB = null;
            s.InsertTaskImmediate(() => seenByB = b.LiveJournal.GetObjectCreationReciever().GetMultiEntryWatcher<PropertyId, OpCreateObjectLive>(op => op.ObjectContextPath));

            // A preview reaches the other client first; the committed operation takes its place.
            LiveOpHandler<OpCreateObjectLive> create = null;
            s.InsertTaskImmediate(() =>
            {
                create = a.LiveOpsSys.Create(new OpCreateObjectLive(null, box, "u-alice", new ContentTypeWhiteboard()));
                create.PostAsTransient();
            });
            Assert.True(await Eventually(s, () => seenByB.ActiveOps.TryGetValue(box, out var o) && o.IsTransient));
            s.InsertTaskImmediate(() => create.PostAndComplete());
            Assert.True(await Eventually(s, () => create.State.Value == LiveOpHandler.OperationState.Completed && !seenByB.ActiveOps[box].IsTransient));

            Post(s, a, PropertyOperationHelpers.BuildStringPropertyOp(box.Push("name"), new StringPropertyValue { Constant = "Board" }));
            Post(s, a, PropertyOperationHelpers.BuildStringPropertyOp(box.Push("name"), new StringPropertyValue { Constant = "Plan" }));
            Assert.True(await Eventually(s, () => Name(b, box) == "Plan" && a.UndoRedoStack.UndoCount == 3));

            s.InsertTaskImmediate(() => Post(s, a, new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Undo) { OpsToRemove = a.UndoRedoStack.PopNextUndo().OpIds }));
            Assert.True(await Eventually(s, () => Name(b, box) == "Board" && a.UndoRedoStack.RedoableCommandsCounter.IsSet));

            s.InsertTaskImmediate(() => Post(s, a, new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.Redo) { OpsToRemove = a.UndoRedoStack.PopNextRedo().OpIds }));
            Assert.True(await Eventually(s, () => Name(b, box) == "Plan" && Name(a, box) == "Plan" && !a.UndoRedoStack.RedoableCommandsCounter.IsSet));

            s.InsertTaskImmediate(() => { a.Shutdown(); b.Shutdown(); });
        }
    }
}
