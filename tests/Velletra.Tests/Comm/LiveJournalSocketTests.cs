/*
 * Connects an owner and a guest who joined with a join code to one room on a shared scheduler
 * thread. The owner sends a transient event and two journal entries, and the test checks that the
 * guest gets them in order. A third connection that joins later must receive the stored journal.
 * Every call into a SessionCommunication is posted to the scheduler, and state is polled there
 * with the shared Eventually helper.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Xunit;
using static Velletra.Tests.Comm.NotifyRoomListingTests;

namespace Velletra.Tests.Comm
{
    public class LiveJournalSocketTests
    {
        /// <summary>
        /// Initialize runs on the scheduler's thread; the connection is returned before it is
        /// connected, so callers poll its status.
        /// </summary>
        private static SessionCommunication Connect(IScheduler s, RestApiEndpoint ep, string room)
        {
            var comm = new SessionCommunication(() => new SessionWebsocket(s), s);
            s.InsertTaskImmediate(() => comm.Initialize(ep, room));
            return comm;
        }

        /// <summary>
        /// The id is the only field read back, used to tell entries apart and check their order.
        /// </summary>
        private static Operation Op(string id) => new Operation { CreateObject = new OpCreateObject { ContextualId = id, UserId = "u-alice" } };

        [Fact]
        public async Task EntrySentByOneConnectionReachesTheOtherAndLaterJoiners()
        {
            await using var server = await ServerFixture.Start();
            using var scheduler = new ThreadScheduler("live-test");
            var alice = await server.Login();
            var code = await new RestRoomCommunication(alice, server.Net).MakeRoomJoinCode(new RestRoomCommunication.JoinCodeRequest { roomId = "r-demo" });
            // The guest account comes from the join code, which gives it the Guest permission
            // checked below.
            var guestToken = await new RestUserCommunication(server.Endpoint, server.Net).PostGuestAccountLoginAsync(code.id, new RestUserCommunication.GuestLoginRequest { screenName = "Visitor" });

            var a = Connect(scheduler, alice, "r-demo");
            var b = Connect(scheduler, server.Endpoint.WithAuthorization(guestToken.token), "r-demo");
            var received = new List<JournalEntry>();
            var transients = new List<TransientEntry>();
            b.JournalEntryEvent += received.Add;
            b.TransientEvent += transients.Add;
            Assert.True(await Eventually(scheduler, () => a.ServerConnectionStatus.Value == ConnectionStatusEnum.Connected && b.ServerConnectionStatus.Value == ConnectionStatusEnum.Connected));
            // Entries are sent only after the owner sees the guest, so b is already receiving when
            // they go out.
            Assert.True(await Eventually(scheduler, () => a.ConnectedUsers.Any(u => u.User.UserData.Value.GetVisibleName() == "Visitor")));
            Assert.Equal(SessionUser.PermissionLevel.Owner, a.LocalCommUser.Value.User.permission);
            Assert.Equal(SessionUser.PermissionLevel.Guest, b.LocalCommUser.Value.User.permission);

            scheduler.InsertTaskImmediate(() =>
            {
                a.SendTransientEvent(new TransientEvent { UserPing = new EvUserCommPing { V1 = new EvUserCommPing.Types.V1() } }, false, false);
                a.SendJournalEntry(Op("first"), null);
                a.SendJournalEntry(Op("second"), null);
            });

            Assert.True(await Eventually(scheduler, () => received.Count == 2 && transients.Count == 1));
            Assert.Equal(new[] { "first", "second" }, received.Select(e => e.Op.CreateObject.ContextualId));
            // Every entry is stamped with the sender's connection id.
            Assert.All(received, e => Assert.Equal(a.LocalCommUser.Value.ConnectionId, e.ConnectionId));

            IReadOnlyList<JournalEntry> journal = null;
            var c = new SessionCommunication(() => new SessionWebsocket(scheduler), scheduler);
            // A connection joining after the entries were sent gets them all at once through
            // JournalReceivedEvent.
            c.JournalReceivedEvent += j => journal = j;
            scheduler.InsertTaskImmediate(() => c.Initialize(alice, "r-demo"));
            Assert.True(await Eventually(scheduler, () => journal != null));
            Assert.Equal(new[] { "first", "second" }, journal.Select(e => e.Op.CreateObject.ContextualId));

            scheduler.InsertTaskImmediate(() => b.Shutdown());
            // Shutting the guest down removes it from the owner's user list.
            Assert.True(await Eventually(scheduler, () => a.ConnectedUsers.All(u => u.User.UserData.Value.GetVisibleName() != "Visitor")));
            scheduler.InsertTaskImmediate(() => { a.Shutdown(); c.Shutdown(); });
        }

    }
}
