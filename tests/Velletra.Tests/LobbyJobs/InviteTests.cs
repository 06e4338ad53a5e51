/*
 * Invites people to a space from its home menu tile through the tile's options menu. Guest invites
 * are checked through the join codes written to Data: an email invite stores a code with roles,
 * the dialog also holds a code without roles for Copy Code, and Create Guest Link adds another.
 * Copied and shown codes use the Hyphenated form. The member tests follow Manage Access through
 * invite, role change and removal, checking the room's members dictionary after each step.
 * OpenTileMenu is public and is reused by other tests to reach any tile's menu entry.
 */
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Example;
using Velletra.Server;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>Inviting guests (by email and by code) and members, changing a member's role, removing a member.</summary>
    [Collection("UnityEngine")]
    public class InviteTests
    {
        /// <summary>
        /// Covers both routes in one program, so the join code count carries from one dialog to the
        /// next: two codes after the email invite, then three after the guest link.
        /// </summary>
        [Fact]
        public void InvitesGuestsByEmailAndByCode()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            OpenInviteGuests(program);
            Assert.DoesNotContain("[button Rename]", program.Screen);
            // Send with no email added shows a prompt instead of inviting.
            ScreenReader.Click("Send");
            Assert.True(program.RunUntilShown("Enter guest email."), program.Screen);
            ScreenReader.Type("Guest emails", "gus@example.com");
            ScreenReader.Click("Add");
            Assert.True(program.RunUntilShown("gus@example.com"), program.Screen);
            ScreenReader.Click("Send");
            Assert.True(program.RunUntilShown("Your guests have been invited."), program.Screen);
            // The email invite is the only code with roles, and those roles are ["editor"].
            var invited = program.Data.joinCodes.Single(c => c.roles != null);
            Assert.Equal(new[] { "editor" }, invited.roles);
            // The second code, the one with null roles, is what Copy Code puts on the clipboard in
            // hyphenated form.
            Assert.True(program.RunUntil(() => program.Data.joinCodes.Count == 2), program.Screen);
            ScreenReader.Click("Copy Code");
            Assert.Equal(Hyphenated(program.Data.joinCodes.Single(c => c.roles == null).id), GUIUtility.systemCopyBuffer);
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("invited")), program.Screen);

            OpenInviteGuests(program);
            ScreenReader.Click("Create Guest Link");
            Assert.True(program.RunUntil(() => program.Data.joinCodes.Count == 3), program.Screen);
            // Index 2 is the code added last, on the premise that the join codes list keeps the
            // order in which codes were added.
            var code = Hyphenated(program.Data.joinCodes[2].id);
            Assert.True(program.RunUntilShown(code), program.Screen);
            ScreenReader.Click("Copy Link");
            // The copied link ends with "/join/" followed by the hyphenated code.
            Assert.EndsWith("/join/" + code, GUIUtility.systemCopyBuffer);
            ScreenReader.Click("Done");
            // Done closes the dialog: the code and the tile menu's Rename entry both leave the
            // screen.
            Assert.True(program.RunUntil(() => !program.Screen.Contains(code) && !program.Screen.Contains("[button Rename]")), program.Screen);
            program.Quit();
        }

        /// <summary>
        /// An address that matches no known user still becomes a guest once Return is pressed in
        /// the email field.
        /// </summary>
        [Fact]
        public void AGuestEmailThatMatchesNoUserIsAddedWithReturn()
        {
            using var program = new RunningProgram();
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            OpenInviteGuests(program);
            ScreenReader.Type("Guest emails", "gus@example.com");
            Assert.True(program.RunUntilShown("No matches found"), program.Screen);
            // Return is held for one frame and then released, so the app sees a single key press.
            HostInput.SetKey(KeyCode.Return, true);
            Player.Frame();
            HostInput.SetKey(KeyCode.Return, false);
            Assert.True(program.RunUntil(() => program.Screen.Contains("gus@example.com") && !program.Screen.Contains("No matches found")), program.Screen);
            ScreenReader.Click("Send");
            Assert.True(program.RunUntilShown("Your guests have been invited."), program.Screen);
            Assert.Equal(new[] { "editor" }, program.Data.joinCodes.Single(c => c.roles != null).roles);
            program.Quit();
        }

        [Fact]
        public void InvitesAMemberChangesTheRoleAndRemovesTheMember()
        {
            using var program = new RunningProgram();
            // Removing bob first leaves one member, so he can be invited and the count goes from 1
            // to 2.
            program.Data.Room("r-demo").members.Remove("u-bob");
            program.LogIn();
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            OpenTileMenu(program, "Demo Space", "Manage Access");
            Assert.True(program.RunUntilShown("Members (1)"), program.Screen);
            ScreenReader.Type("Invite people", "zed");
            Assert.True(program.RunUntilShown("No matches found"), program.Screen);
            // Three backspaces delete "zed" before "bob" is typed, turning the empty result into a
            // match.
            ScreenReader.Type("Invite people", "\b\b\bbob");
            Assert.True(program.RunUntilShown("[button bob@example.com]"), program.Screen);
            ScreenReader.Click("bob@example.com");
            Assert.True(program.RunUntilShown("Invite Members"), program.Screen);
            ScreenReader.Click("Send");
            // A newly invited member is stored with the roles ["editor"].
            Assert.True(program.RunUntil(() => program.Data.Room("r-demo").members.TryGetValue("u-bob", out var m) && m.roles.SequenceEqual(new[] { "editor" })), program.Screen);
            Assert.True(program.RunUntil(() => program.Screen.Contains("Members (2)") && program.Screen.Contains("[button Editor]")), program.Screen);
            // Changes the member's role dropdown from Editor to Viewer; Save stores ["viewer"] and
            // closes the dialog.
            Lobby.Choose(program, "Editor", "Viewer");
            ScreenReader.Click("Save");
            Assert.True(program.RunUntil(() => program.Data.Room("r-demo").members["u-bob"].roles.SequenceEqual(new[] { "viewer" })), program.Screen);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Members (")), program.Screen);
            OpenTileMenu(program, "Demo Space", "Manage Access");
            Assert.True(program.RunUntilShown("[button Viewer]"), program.Screen);
            // Removal deletes bob from the room's members and the count returns to 1.
            ScreenReader.Click("Remove");
            Assert.True(program.RunUntil(() => !program.Data.Room("r-demo").members.ContainsKey("u-bob")), program.Screen);
            Assert.True(program.RunUntilShown("Members (1)"), program.Screen);
            program.Quit();
        }

        /// <summary>Opens the tile's options menu and clicks the entry.</summary>
        public static void OpenTileMenu(RunningProgram program, string tile, string entry)
        {
            ScreenReader.Type("Search", tile);
            // Splitting on a string yields two pieces only when it occurs once, so this waits
            // until the search leaves exactly one tile with that name and one Options button, and
            // the click hits the right one.
            Assert.True(program.RunUntil(() => program.Screen.Split($"[button {tile}]").Length == 2 && program.Screen.Split("[button Options]").Length == 2), program.Screen);
            ScreenReader.Click("Options");
            Assert.True(program.RunUntilShown($"[button {entry}]"), program.Screen);
            // The menu is placed at the pointer a few frames after it opens: its entry is clicked once it is on the screen.
            Assert.True(program.RunUntil(() => ScreenReader.Click(entry)), program.Screen);
        }

        /// <summary>Opens Invite Guests from the Demo Space tile and waits for its menu.</summary>
        private static void OpenInviteGuests(RunningProgram program)
        {
            // Waits for Create Guest Link, whose presence shows the Invite Guests dialog is ready.
            OpenTileMenu(program, "Demo Space", "Invite Guests");
            Assert.True(program.RunUntilShown("[button Create Guest Link]"), program.Screen);
        }

        /// <summary>
        /// Inserts hyphens after the third and sixth characters, so "123456789" becomes
        /// "123-456-789". Substring throws if the code is shorter than six characters.
        /// </summary>
        private static string Hyphenated(string code) => $"{code.Substring(0, 3)}-{code.Substring(3, 3)}-{code.Substring(6)}";
    }
}
