/*
 * Checks the notify connection of a logged-in user. It connects, lists the seed rooms with the
 * user's owner role, and receives a room created afterwards through the REST API. Eventually is
 * the polling helper the other communication tests share.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Xunit;

namespace Velletra.Tests.Comm
{
    public class NotifyRoomListingTests
    {
        /// <summary>Polls <paramref name="f"/> on the scheduler's thread until it is true.</summary>
        internal static async Task<bool> Eventually(IScheduler s, Func<bool> f, int ms = 10000)
        {
            // With the default 10000 ms and a 20 ms pause between attempts, this polls at most
            // about 500 times before returning false.
            for (var end = DateTime.UtcNow.AddMilliseconds(ms); DateTime.UtcNow < end; await Task.Delay(20))
            {
                // RunContinuationsAsynchronously keeps the await below from resuming on the
                // scheduler's thread inside SetResult.
                var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                s.InsertTaskImmediate(() => tcs.SetResult(f()));
                if (await tcs.Task)
                    return true;
            }
            return false;
        }

        [Fact]
        public async Task LoggedInUserListsSpacesAndSeesNewOnesPushed()
        {
            await using var server = await ServerFixture.Start();
            using var scheduler = new ThreadScheduler("notify-test");
            var ep = await server.Login();
            var notify = new NotifyCommunication(() => new NotifyWebsocket(scheduler), scheduler);

            scheduler.InsertTaskImmediate(() => notify.Initialize(ep));
            var listing = new TaskCompletionSource<Task>(TaskCreationOptions.RunContinuationsAsynchronously);
            // StartListeningAsync is started on the scheduler's thread and its task is handed back
            // through the completion source. The double await waits first for that hand-off, then
            // for the listening task.
            scheduler.InsertTaskImmediate(() => listing.SetResult(notify.RoomsSystem.StartListeningAsync()));
            await await listing.Task;

            Assert.True(await Eventually(scheduler, () => notify.ServerConnectionStatus.Value == ConnectionStatusEnum.Connected && notify.UsersSystem.ConnectedUser.Value?.Id == "u-alice"));
            Assert.True(await Eventually(scheduler, () => notify.RoomsSystem.RoomsInfo.Values.Select(r => r.Name.Value).OrderBy(n => n).SequenceEqual(new[] { "Demo Space", "Workshop" })));
            Assert.True(await Eventually(scheduler, () => notify.RoomsSystem.RoomsInfo["r-demo"].ConnectedMember.Value?.Roles.ContainsKey("owner") == true));

            var created = await new RestRoomCommunication(ep, server.Net).PostCreateRoomAsync(new RestRoomCommunication.CreateRoomRequest { name = "Fresh" });

            // The new room arrives by push, with the creating user as owner.
            Assert.True(await Eventually(scheduler, () => notify.RoomsSystem.RoomsInfo.ContainsKey(created._id) && notify.RoomsSystem.RoomsInfo[created._id].Owner.Value?.Id == "u-alice"));
            scheduler.InsertTaskImmediate(() => notify.Shutdown());
        }

    }
}
