/*
 * Removes Bob from the demo space's members, then has the user search for Bob in Manage Access and
 * select him. Bob's email is changed in the server data before Send, so the invite fails. The test
 * checks that the failure is reported, Bob stays out of the space, and the Invite Members menu
 * stays open.
 */
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>Inviting a member when the server refuses the invite.</summary>
    [Collection("UnityEngine")]
    public class SendMemberInvitesMenuTests
    {
        [Fact]
        public void AFailedMemberInviteIsReportedAndTheInviteMenuStays()
        {
            using var program = new RunningProgram();
            // With Bob removed, the space has one member, so the member list reads "Members (1)".
            program.Data.Room("r-demo").members.Remove("u-bob");
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            InviteTests.OpenTileMenu(program, "Demo Space", "Manage Access");
            Assert.True(program.RunUntilShown("Members (1)"), program.Screen);
            ScreenReader.Type("Invite people", "bob");
            Assert.True(program.RunUntilShown("[button bob@example.com]"), program.Screen);
            ScreenReader.Click("bob@example.com");
            Assert.True(program.RunUntilShown("Invite Members"), program.Screen);
            // Bob's account changes its email meanwhile: the server finds no user to invite.
            program.Data.User("u-bob").email = "robert@example.com";
            ScreenReader.Click("Send");
            Assert.True(program.RunUntilShown("Failed to send invites."), program.Screen);
            Assert.False(program.Data.Room("r-demo").members.ContainsKey("u-bob"));
            Assert.Contains("Invite Members", program.Screen);
            // No "Members (" heading means the menu did not go back to the member list after the
            // failure.
            Assert.DoesNotContain("Members (", program.Screen);
            program.Quit();
        }
    }
}
