using System;
using System.Collections.Concurrent;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Server;
using Velletra.Tests.Start;
using Velletra.UI.Content;
using Xunit;

namespace Velletra.Tests.LobbyJobs
{
    /// <summary>
    /// The lobby's jobs (server choice, logins, links, version gate, finding, creating, managing,
    /// inviting to, leaving and rejoining spaces, profile and avatar) driven through the screens
    /// the running program shows, checked on the screen and on the server stand-in.
    /// </summary>
    [Collection("UnityEngine")]
    public class LobbyJobTests
    {
        [Fact]
        public void MemberLogsInWithASecondFactorThroughTheCodeDialog()
        {
            using var program = new RunningProgram();
            program.Data.users.Add(new ServerUser { _id = "u-bob", email = "bob@example.com", password = "bob-pass", screenName = "Bob", type = "member", customerId = "cust-local", mfaCode = "424242", mfaMethod = "email" });
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            ScreenReader.Type("Email", "bob@example.com");
            ScreenReader.Type("Password", "bob-pass");
            ScreenReader.Click("Sign In");
            Assert.True(program.RunUntilShown("Please enter the verification code sent to your email."), program.Screen);
            ScreenReader.Type("Verification code", "424242");
            ScreenReader.Click("Verify");
            Assert.True(program.RunUntilShown("[button Create Space]"), program.Screen);
            program.Quit();
        }

        [Fact]
        public void GuestJoinsASpaceByItsCode()
        {
            using var program = new RunningProgram();
            program.Data.joinCodes.Add(new RestRoomCommunication.JoinCodeData { id = "123456789", roomId = "r-demo", expiresAt = DateTime.UtcNow.AddDays(1) });
            Assert.True(program.RunUntilShown("[button Join as Guest]"), program.Screen);
            ScreenReader.Click("Join as Guest");
            ScreenReader.Type("Meeting code", "123456789");
            ScreenReader.Type("Name", "Gus");
            ScreenReader.Click("Join");
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            var gus = program.Data.users.Single(u => u.screenName == "Gus");
            Assert.Equal("guest", gus.type);
            Assert.Contains(gus._id, program.Data.Room("r-demo").members.Keys);
            program.Quit();
        }

        [Fact]
        public void SearchAndFilterNarrowTheSpaceTiles()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Type("Search", "work");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Demo Space]")), program.Screen);
            Assert.Contains("[button Workshop]", program.Screen);
            ScreenReader.Click("Active");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Workshop]")), program.Screen);
            Assert.Contains("There are currently no active spaces.", program.Screen);
            program.Quit();
        }

        [Fact]
        public void CreatesAnEmptySpaceAndJoinsIt()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Click("Create Space");
            ScreenReader.Type("Name", "Studio");
            ScreenReader.Click("Empty Space");
            ScreenReader.Click("Create New Space");
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            Assert.True(program.RunUntilShown("Studio"), program.Screen);
            Assert.Equal("u-alice", program.Data.rooms.Single(r => r.name == "Studio").ownerId);
            program.Quit();
        }

        [Fact]
        public void RenamesAndArchivesASpaceFromItsTileMenu()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Type("Search", "work");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Demo Space]")), program.Screen);
            ScreenReader.Click("Options");
            ScreenReader.Click("Rename");
            ScreenReader.Type("Space name", "Workshop 2\n");
            Assert.True(program.RunUntilShown("[button Workshop 2]"), program.Screen);
            Assert.Equal("Workshop 2", program.Data.Room("r-workshop").name);
            ScreenReader.Click("Options");
            ScreenReader.Click("Archive");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Workshop 2]")), program.Screen);
            Assert.True(program.Data.Room("r-workshop").members["u-alice"].hidden);
            program.Quit();
        }

        [Fact]
        public void InvitesGuestsWithANewJoinCode()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Type("Search", "demo");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Workshop]")), program.Screen);
            ScreenReader.Click("Options");
            ScreenReader.Click("Invite Guests");
            Assert.True(program.RunUntilShown("[button Create Guest Link]"), program.Screen);
            ScreenReader.Click("Create Guest Link");
            Assert.True(program.RunUntil(() => program.Data.joinCodes.Count == 1), program.Screen);
            var code = program.Data.joinCodes[0];
            Assert.Equal("r-demo", code.roomId);
            Assert.Equal(new[] { "editor" }, code.roles);
            Assert.True(program.RunUntilShown($"{code.id.Substring(0, 3)}-{code.id.Substring(3, 3)}-{code.id.Substring(6)}"), program.Screen);
            program.Quit();
        }

        [Fact]
        public void LeavesASpaceAndJoinsItAgain()
        {
            using var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace();
            ScreenReader.Click("Close");
            ScreenReader.Click("Exit Space");
            Assert.True(program.RunUntilShown("Are you sure you want to exit?"), program.Screen);
            ScreenReader.Click("Yes");
            Assert.True(program.RunUntilShown("[button Demo Space]"), program.Screen);
            Assert.DoesNotContain("Room Canvas", program.Screen);
            program.JoinSpace();
            program.Quit();
        }
    
        [Fact]
        public void JoinCodeLinkOnTheCommandLineOpensTheGuestJoin()
        {
            using var program = new RunningProgram(port => $"priravik://127.0.0.1:{port}/join?roomid=r-demo&joincode=987654321");
            program.Data.joinCodes.Add(new RestRoomCommunication.JoinCodeData { id = "987654321", roomId = "r-demo", expiresAt = DateTime.UtcNow.AddDays(1) });
            Assert.True(program.RunUntilShown("[input Code] 987654321"), program.Screen);
            ScreenReader.Type("Name", "Linda");
            ScreenReader.Click("Join");
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            Assert.Contains(program.Data.users.Single(u => u.screenName == "Linda")._id, program.Data.Room("r-demo").members.Keys);
            program.Quit();
        }

        [Fact]
        public void TooOldAVersionShowsTheForcedUpdateWithTheReleaseLink()
        {
            using var program = new RunningProgram();
            program.Data.products[0].minimumRelease.version = "2026.1.0";
            var opened = Browser();
            Assert.True(program.RunUntilShown("The minimum required client version is 2026.1.0."), program.Screen);
            Assert.DoesNotContain("[button Sign In]", program.Screen);
            ScreenReader.Click("Download");
            Assert.Equal(new[] { program.Data.products[0].currentRelease.url }, opened);
            program.Quit();
        }

        [Fact]
        public void EditsTheProfileAndLogsOut()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Profile Data]"), program.Screen);
            ScreenReader.Click("Profile Data");
            Assert.True(program.RunUntilShown("[input Screen Name] Alice"), program.Screen);
            ScreenReader.Type("Screen name", "Ali\n");
            ScreenReader.Click("Save");
            Assert.True(program.RunUntil(() => program.Data.User("u-alice").screenName == "Ali"), program.Screen);
            ScreenReader.Click("Logout");
            Assert.True(program.RunUntilShown("Are you sure you want to logout?"), program.Screen);
            ScreenReader.Click("Yes");
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            program.Quit();
        }

        [Fact]
        public void ChoosesTheAvatarColourAndSavesItToTheProfile()
        {
            using var program = new RunningProgram();
            program.LogIn();
            ScreenReader.Click("Close");
            ScreenReader.Click("Profile");
            Assert.True(program.RunUntilShown("[button Velletra Avatar]"), program.Screen);
            ScreenReader.Click("Velletra Avatar");
            // The colour picker's hex entry, as its input field hands it on.
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectOfType<DialogColorPicker>() != null), program.Screen);
            UnityEngine.Object.FindObjectOfType<DialogColorPicker>().changeableStrings["HexValue"].Value = "FF0000";
            ScreenReader.Click("Save");
            Assert.True(program.RunUntil(() => RestUserProfile.AvatarFromText(program.Data.User("u-alice").avatarData)?.PrimaryColor?.R == 1f), program.Data.User("u-alice").avatarData);
            ScreenReader.Click("Close");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Velletra Avatar]")), program.Screen);
            program.Quit();
        }

        [Fact]
        public void UnreachableServerShowsNoSignInUntilAWorkingAddressIsChosen()
        {
            using var program = new RunningProgram(port => "priravik://127.0.0.1:1/open");
            Assert.True(program.RunUntilShown("[button Use Server Address]"), program.Screen);
            program.RunUntil(() => false, 1);
            Assert.DoesNotContain("[button Sign In]", program.Screen);
            ScreenReader.Click("Use Server Address");
            ScreenReader.Type("Server address", $"127.0.0.1:{program.Port}\n");
            program.LogIn();
            program.Quit();
        }

        [Fact]
        public void SingleSignOnHandsTheProviderPageToTheBrowserAndQuits()
        {
            using var program = new RunningProgram();
            program.Data.customerSettings.oidcConfig = new RestMetaCommunication.OidcConfig { providers = new() { ["okta"] = new RestMetaCommunication.OidcProvider { name = "Okta" } } };
            var opened = Browser();
            Assert.True(program.RunUntilShown("[button Login with Okta]"), program.Screen);
            ScreenReader.Click("Login with Okta");
            Assert.True(program.RunUntil(() => Player.HasQuit, 5));
            Assert.Equal(new[] { $"https://priravik.127.0.0.1:{program.Port}/sso/oidc?provider=okta&client=native" }, opened);
            program.Quit();
        }

        /// <summary>The addresses handed to the system browser (the stand-in logs each).</summary>
        private static ConcurrentQueue<string> Browser()
        {
            var opened = new ConcurrentQueue<string>();
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (message.StartsWith("Application.OpenURL: "))
                    opened.Enqueue(message.Substring("Application.OpenURL: ".Length));
            };
            return opened;
        }
    }
}
