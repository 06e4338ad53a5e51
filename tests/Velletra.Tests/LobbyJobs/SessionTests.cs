/*
 * Covers leaving and rejoining spaces, the disabling of space tiles when the user lacks the member
 * role, and recovery after the server side of the live connection is aborted. Each test drives the
 * running program through the screen reader and waits on screen text or session state.
 */
using Velletra.Comm.Comm.LiveApi;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>Leaving and rejoining a space, and a dropped live connection coming back through the reconnection dialog.</summary>
    [Collection("UnityEngine")]
    public class SessionTests
    {
        [Fact]
        public void LeavesASpaceAndJoinsItAgain()
        {
            using var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace("Workshop");
            program.CloseControls();
            ScreenReader.Click("Exit Space");
            Assert.True(program.RunUntilShown("Are you sure you want to exit?"), program.Screen);
            ScreenReader.Click("Yes");
            Assert.True(program.RunUntilShown("[button Demo Space]"), program.Screen);
            // Room Canvas missing from the screen text confirms the room view has gone, not only
            // that the lobby tiles are back.
            Assert.DoesNotContain("Room Canvas", program.Screen);
            // The tiles re-sort (the space just left comes first); each still joins its own space.
            Assert.True(program.RunUntil(() => Lobby.Before(program, "Workshop", "Demo Space")), program.Screen);
            program.JoinSpace("Demo Space");
            // The joined space is confirmed through the session controller's name rather than the
            // screen, and that name is the failure message.
            Assert.True(program.RunUntil(() => Singletons.SessionController().SessionName.Value == "Demo Space"), Singletons.SessionController().SessionName.Value);
            program.Quit();
        }

        [Fact]
        public void WithoutTheMemberRoleASpaceTileDoesNotJoin()
        {
            using var program = new RunningProgram();
            // Removing the user's role entry before login makes the lobby render Demo Space as
            // disabled, so the click returns false.
            program.Data.customer.userRoles.Remove("u-alice");
            program.LogIn();
            Assert.True(program.RunUntilShown("[button Demo Space (disabled)]"), program.Screen);
            Assert.False(ScreenReader.Click("Demo Space"), program.Screen);
            program.Quit();
        }

        [Fact]
        public void ADroppedConnectionShowsTheReconnectionDialogAndRetryReconnects()
        {
            using var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            // The connection is taken before the drop so the status check after Retry is made on
            // this same object.
            var conn = Singletons.SessionController().conn;
            // The connection drops: the server's side of the room's socket goes.
            program.State.Live.AbortAll();
            Assert.True(program.RunUntilShown("Attempting to reconnect in"), program.Screen);
            ScreenReader.Click("Retry");
            Assert.True(program.RunUntilShown("Reconnected."), program.Screen);
            Assert.Equal(ConnectionStatusEnum.Connected, conn.ServerConnectionStatus.Value);
            // The Reconnected notice must also clear by itself before the test ends.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Reconnected.")), program.Screen);
            program.Quit();
        }
    }
}
