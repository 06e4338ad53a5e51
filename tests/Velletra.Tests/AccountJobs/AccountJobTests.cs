/*
 * Drives the running client end to end through its login screens. Each test creates a
 * RunningProgram, sometimes with a function that turns the hosted server's port into a launch
 * link, and seeds that server's records through program.Data. It then alternates ScreenReader
 * clicks and typing with RunUntilShown or RunUntil waits. Finally it checks the rendered screen
 * text, the server records and the addresses handed to the browser. The waits return a bool, so
 * each one sits in Assert.True with program.Screen as the message, which prints the screen when a
 * wait fails. The xUnit collection "UnityEngine" keeps these tests from running in parallel with
 * each other, since they share static state such as ScreenReader, Player.HasQuit,
 * DeepLinkManager.Instance and Application.logMessageReceived.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using ImaginationOverflow.UniversalDeepLinking;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Example;
using Velletra.Server;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.AccountJobs
{
    /// <summary>
    /// The account jobs (server choice, member login with a second factor, single sign-on, guest
    /// join by code and instant link, links, version gate) driven through the login screens the
    /// running program shows, checked on the screen, in the browser and on the server stand-in.
    /// </summary>
    [Collection("UnityEngine")]
    public class AccountJobTests
    {
        /// <summary>
        /// Builds a second server in process and checks that the chosen address decides everything
        /// that follows: the welcome text, which password is accepted for the same email, and which
        /// spaces are listed.
        /// </summary>
        [Fact]
        public void SwitchesToAnotherServerByItsAddressAndBack()
        {
            using var program = new RunningProgram();
            // The welcome text is the marker that tells the two servers apart on screen.
            program.Data.serverMetadata.userMessage = "Welcome to server A";
            var data = program.Data;
            // Server B holds its own account for Alice (another password) and its own space.
            var other = Velletra.Server.Program.Build(new ServerData
            {
                products = data.products, customer = data.customer, roles = data.roles, policies = data.policies,
                serverMetadata = new RestMetaCommunication.ServerMetadata { userMessage = "Welcome to server B" },
                users = { new ServerUser { _id = "u-alice-b", email = RunningProgram.Email, password = "harbour-pass", firstName = "Alice", screenName = "Alice", type = "member", customerId = data.customer._id } },
                rooms = { new ServerRoom { _id = "r-harbour", name = "Harbour Space", ownerId = "u-alice-b", access = "Public", members = { ["u-alice-b"] = new NotifyRoomMemberData { userId = "u-alice-b", roles = new[] { "owner" } } } } },
            }, 0);
            // StartAsync runs on the thread pool and gets 20 seconds; Wait returns false on
            // timeout, which fails the test instead of hanging it.
            Assert.True(Task.Run(() => other.StartAsync()).Wait(TimeSpan.FromSeconds(20)));
            // The finally block stops and disposes server B even when an assertion throws, so its
            // host does not outlive the test.
            try
            {
                Assert.True(program.RunUntilShown("Welcome to server A"), program.Screen);
                ScreenReader.Click("Use Server Address");
                // Loopback port 1 is expected to refuse the connection, which shows the error
                // first. The trailing newline submits the field, since no button is clicked
                // afterwards.
                ScreenReader.Type("Server address", "127.0.0.1:1\n");
                Assert.True(program.RunUntilShown("Could not connect to this server."), program.Screen);
                ScreenReader.Type("Server address", new Uri(other.Urls.First()).Authority + "\n");
                Assert.True(program.RunUntilShown("Welcome to server B"), program.Screen);
                Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
                ScreenReader.Type("Email", RunningProgram.Email);
                ScreenReader.Type("Password", "harbour-pass");
                ScreenReader.Click("Sign In");
                Assert.True(program.RunUntilShown("Harbour Space"), program.Screen);
                // The member signed in on server B must see only B's space, not the space seeded
                // on server A.
                Assert.DoesNotContain("Demo Space", program.Screen);
                Assert.True(program.RunUntilShown("Welcome to PriraVik"), program.Screen);
                // The popup shown after sign-in is closed before the profile is opened.
                ScreenReader.Click("Close");
                ScreenReader.Click("Profile");
                Assert.True(program.RunUntilShown("[button Logout]"), program.Screen);
                ScreenReader.Click("Logout");
                Assert.True(program.RunUntilShown("Are you sure you want to logout?"), program.Screen);
                ScreenReader.Click("Yes");
                // After logout, the login screen offers a different switcher, with a "Server"
                // field and an explicit Connect button. It goes through the same refused address
                // first.
                Assert.True(program.RunUntilShown("[button Change Server]"), program.Screen);
                ScreenReader.Click("Change Server");
                ScreenReader.Type("Server", "127.0.0.1:1\n");
                ScreenReader.Click("Connect");
                Assert.True(program.RunUntilShown("Could not connect to this server."), program.Screen);
                // program.Port is the port of server A, the server this RunningProgram hosts.
                ScreenReader.Type("Server", $"127.0.0.1:{program.Port}\n");
                ScreenReader.Click("Connect");
                Assert.True(program.RunUntilShown("Welcome to server A"), program.Screen);
                // Back on A, she picks her address from the Email field's suggestions.
                Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
                ScreenReader.Type("Email", "ali");
                Assert.True(program.RunUntilShown("[button alice@example.com]"), program.Screen);
                ScreenReader.Click("alice@example.com");
                // Clicking the suggestion fills the Email input with the whole address, which
                // shows as the input's text on screen.
                Assert.True(program.RunUntilShown("[input Email] alice@example.com"), program.Screen);
                ScreenReader.Type("Password", RunningProgram.Password);
                ScreenReader.Click("Sign In");
                Assert.True(program.RunUntilShown("Demo Space"), program.Screen);
                Assert.DoesNotContain("Harbour Space", program.Screen);
                program.Quit();
            }
            finally
            {
                // Both waits are bounded at 10 seconds and their results are ignored, so a slow
                // shutdown neither fails the test nor hides an assertion that has already thrown.
                Task.Run(() => other.StopAsync()).Wait(TimeSpan.FromSeconds(10));
                Task.Run(() => other.DisposeAsync().AsTask()).Wait(TimeSpan.FromSeconds(10));
            }
        }

        [Fact]
        public void UnreachableServerShowsNoSignInUntilAWorkingAddressIsChosen()
        {
            // The launch link points at loopback port 1, so the program starts against a server it
            // cannot reach. It must show only the error and the address entry until a working
            // address is given.
            using var program = new RunningProgram(port => "priravik://127.0.0.1:1/open");
            Assert.True(program.RunUntilShown("Could not connect to this server."), program.Screen);
            Assert.DoesNotContain("[button Sign In]", program.Screen);
            ScreenReader.Click("Use Server Address");
            ScreenReader.Type("Server address", $"127.0.0.1:{program.Port}\n");
            // Once the working address is submitted, the usual sign-in goes through.
            program.LogIn();
            program.Quit();
        }

        [Fact]
        public void MemberLogsInWithASecondFactorThroughTheCodeDialog()
        {
            using var program = new RunningProgram();
            // The second seeded member gets email as the second-factor method and a fixed code. A
            // wrong code must show the error and leave the dialog open for another try.
            program.Data.User("u-bob").mfaCode = "424242";
            program.Data.User("u-bob").mfaMethod = "email";
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            ScreenReader.Type("Email", "bob@example.com");
            ScreenReader.Type("Password", "bob-pass");
            ScreenReader.Click("Sign In");
            Assert.True(program.RunUntilShown("Please enter the verification code sent to your email."), program.Screen);
            // Requesting a new code shows the confirmation, and afterwards the code seeded above
            // is still the one accepted.
            ScreenReader.Click("Send New Code");
            Assert.True(program.RunUntilShown("Verification code sent to your email."), program.Screen);
            ScreenReader.Type("Verification code", "111111");
            ScreenReader.Click("Verify");
            Assert.True(program.RunUntilShown("Invalid verification code"), program.Screen);
            ScreenReader.Type("Verification code", "424242");
            ScreenReader.Click("Verify");
            Assert.True(program.RunUntilShown("[button Create Space]"), program.Screen);
            program.Quit();
        }

        [Fact]
        public void MemberWithoutASecondFactorIsSentToSetOneUp()
        {
            using var program = new RunningProgram();
            // The log listener is attached before the program runs any frame here, so no opened
            // address can be missed.
            var opened = Browser();
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            ScreenReader.Type("Email", "carol@example.com");
            ScreenReader.Type("Password", "velletra-demo");
            ScreenReader.Click("Sign In");
            Assert.True(program.RunUntilShown("Set up two-step verification"), program.Screen);
            ScreenReader.Click("Set Up");
            // Waits only for the prompt to go away; what replaces it is checked below.
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Set up two-step verification")), program.Screen);
            // The setup page is on server A's plain http address, with the email URL-encoded (@
            // becomes %40).
            Assert.Equal(new[] { $"http://127.0.0.1:{program.Port}/account/mfa?email=carol%40example.com" }, opened);
            Assert.Contains("[button Sign In]", program.Screen);
            program.Quit();
        }

        [Fact]
        public void SingleSignOnHandsTheProviderPageToTheBrowserAndReturnsWithATokenLink()
        {
            var opened = Browser();
            using (var program = new RunningProgram())
            {
                // Seeding one OIDC provider makes the login screen offer a button named after that
                // provider.
                program.Data.customerSettings.oidcConfig = new RestMetaCommunication.OidcConfig { providers = new() { ["okta"] = new RestMetaCommunication.OidcProvider { name = "Okta" } } };
                Assert.True(program.RunUntilShown("[button Login with Okta]"), program.Screen);
                ScreenReader.Click("Login with Okta");
                // Player.HasQuit turning true within the limit of 5 shows the program closed
                // itself after handing the provider page to the browser.
                Assert.True(program.RunUntil(() => Player.HasQuit, 5));
                // The provider page uses https, a subdomain placed before the loopback host, and
                // the native client flow.
                Assert.Equal(new[] { $"https://priravik.127.0.0.1:{program.Port}/sso/oidc?provider=okta&client=native" }, opened);
                program.Quit();
            }
            // The provider hands the browser back a link with the seeded token: the program starts with it.
            using (var program = new RunningProgram(port => $"priravik://priravik.127.0.0.1:{port}/auth?token=alice-sso-token&email=alice@example.com&provider=okta"))
            {
                // No typing happens in this run: reaching the spaces screen (Create Space) shows
                // that the token in the link alone signed the member in.
                Assert.True(program.RunUntilShown("[button Create Space]"), program.Screen);
                program.Quit();
            }
        }

        [Fact]
        public void OktaSignInReturnsWithItsCodeOnALink()
        {
            var opened = Browser();
            using (var program = new RunningProgram())
            {
                // A SAML identity provider is configured instead of OIDC, and the screen still
                // names the button after it.
                program.Data.customerSettings.saml2Config = new RestMetaCommunication.Saml2Config { enabled = true, idp = new RestMetaCommunication.Saml2Idp { name = "Okta" } };
                Assert.True(program.RunUntilShown("[button Login with Okta]"), program.Screen);
                ScreenReader.Click("Login with Okta");
                Assert.True(program.RunUntil(() => Player.HasQuit, 5));
                // The SAML route goes to server A's plain http address and carries the domain and
                // an empty room.
                Assert.Equal(new[] { $"http://127.0.0.1:{program.Port}/sso/saml?domain=priravik&room=" }, opened);
                program.Quit();
            }
            using (var program = new RunningProgram(port => $"priravik://priravik.127.0.0.1:{port}/auth?token=okta-code-1"))
            {
                // ssoTokens maps the one-time code in the link to the first member, so the link
                // signs that member in.
                program.Data.ssoTokens["okta-code-1"] = "u-alice";
                Assert.True(program.RunUntilShown("[button Create Space]"), program.Screen);
                program.Quit();
            }
        }

        [Fact]
        public void GuestJoinsASpaceByItsCode()
        {
            using var program = new RunningProgram();
            // The code is valid for a day from now, so it cannot expire during the test.
            program.Data.joinCodes.Add(new RestRoomCommunication.JoinCodeData { id = "123456789", roomId = "r-demo", expiresAt = DateTime.UtcNow.AddDays(1) });
            Assert.True(program.RunUntilShown("[button Join as Guest]"), program.Screen);
            ScreenReader.Click("Join as Guest");
            ScreenReader.Type("Meeting code", "111111111");
            ScreenReader.Type("Name", "Gus");
            ScreenReader.Click("Join");
            // A code the server has no record of gives the error and keeps the form, so the right
            // code can be typed into the same fields.
            Assert.True(program.RunUntilShown("Could not find guest code"), program.Screen);
            ScreenReader.Type("Meeting code", "123456789");
            ScreenReader.Click("Join");
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            // Single also asserts that exactly one user took the typed name, meaning the join
            // created one guest account, which the next lines show is of type guest and a member
            // of the space.
            var gus = program.Data.users.Single(u => u.screenName == "Gus");
            Assert.Equal("guest", gus.type);
            Assert.Contains(gus._id, program.Data.Room("r-demo").members.Keys);
            program.Quit();
        }

        [Fact]
        public void ServerSwitcherTakesAJoinCodeToTheGuestJoin()
        {
            using var program = new RunningProgram();
            program.Data.joinCodes.Add(new RestRoomCommunication.JoinCodeData { id = "123456789", roomId = "r-demo", expiresAt = DateTime.UtcNow.AddDays(1) });
            Assert.True(program.RunUntilShown("[button Change Server]"), program.Screen);
            ScreenReader.Click("Change Server");
            ScreenReader.Type("Meeting code", "111111111");
            ScreenReader.Click("Join with Code");
            // The switcher rejects an unknown code with its own message, different from the guest
            // form's message.
            Assert.True(program.RunUntilShown("This code is not valid."), program.Screen);
            ScreenReader.Type("Meeting code", "123456789");
            ScreenReader.Click("Join with Code");
            // The guest join shows with the code, and the member login it replaces is gone.
            Assert.True(program.RunUntilShown("[button Member Login]"), program.Screen);
            Assert.DoesNotContain("[button Sign In]", program.Screen);
            // Only the prefix "123" is matched against the filled Code input.
            Assert.Contains("[input Code] 123", program.Screen);
            program.Quit();
        }

        [Fact]
        public void GuestJoinsASpaceByAnInstantLink()
        {
            // Another user's sign-in does not open Ivy's link.
            using (var program = StartWithInstantLink("alice-sso-token"))
            {
                // The link carries another member's valid token, so the join is refused and the
                // guest gains no membership.
                Assert.True(program.RunUntilShown("InvalidSsoToken"), program.Screen);
                Assert.DoesNotContain("u-ivy", program.Data.Room("r-demo").members.Keys);
                program.Quit();
            }
            using (var program = StartWithInstantLink("ivy-sso"))
            {
                // Requires both the in-space button and the space's name, so landing in some other
                // space does not pass.
                Assert.True(program.RunUntil(() => program.Screen.Contains("[button Exit Space]") && program.Screen.Contains("Demo Space")), program.Screen);
                Assert.Contains("u-ivy", program.Data.Room("r-demo").members.Keys);
                program.Quit();
            }
        }

        /// <summary>Starts with Ivy's instant link to the Demo Space and the sign-in token given (Ivy's is "ivy-sso").</summary>
        private static RunningProgram StartWithInstantLink(string token)
        {
            // The guest user, the instant link and the token mapping are added to program.Data
            // before the program is returned; the caller owns and disposes the program.
            var program = new RunningProgram(port => $"priravik://priravik.127.0.0.1:{port}/join?instantlink=ivy-link&token={token}");
            program.Data.users.Add(new ServerUser { _id = "u-ivy", screenName = "Ivy", type = "guest", customerId = "cust-local" });
            program.Data.instantLinks.Add(new InstantLink { id = "ivy-link", roomId = "r-demo", userId = "u-ivy" });
            program.Data.ssoTokens["ivy-sso"] = "u-ivy";
            return program;
        }

        [Fact]
        public void JoinCodeLinkOnTheCommandLineOpensTheGuestJoin()
        {
            using var program = new RunningProgram(port => $"priravik://127.0.0.1:{port}/join?roomid=r-demo&joincode=987654321");
            program.Data.joinCodes.Add(new RestRoomCommunication.JoinCodeData { id = "987654321", roomId = "r-demo", expiresAt = DateTime.UtcNow.AddDays(1) });
            // The code from the command-line link is already filled into the guest form, so only a
            // name is typed.
            Assert.True(program.RunUntilShown("[input Code] 987654321"), program.Screen);
            ScreenReader.Type("Name", "Linda");
            ScreenReader.Click("Join");
            Assert.True(program.RunUntilShown("[button Exit Space]"), program.Screen);
            // The guest created under the typed name must be among the space's members.
            Assert.Contains(program.Data.users.Single(u => u.screenName == "Linda")._id, program.Data.Room("r-demo").members.Keys);
            program.Quit();
        }

        [Fact]
        public void MemberRoomLinkLandsInItsSpaceAfterLoginAndALinkWhileRunningIsFollowed()
        {
            using var program = new RunningProgram(port => $"priravik://priravik.127.0.0.1:{port}/join?roomid=r-workshop");
            Assert.True(program.RunUntilShown("[button Sign In]"), program.Screen);
            ScreenReader.Type("Email", RunningProgram.Email);
            ScreenReader.Type("Password", RunningProgram.Password);
            ScreenReader.Click("Sign In");
            // The link named the workshop space, so after sign-in the program must land in that
            // space, not only in some space.
            Assert.True(program.RunUntil(() => program.Screen.Contains("[button Exit Space]") && program.Screen.Contains("Workshop")), program.Screen);
            // Activate on the shared DeepLinkManager delivers a second link while the program is
            // already running. The wait then requires the other space's name.
            DeepLinkManager.Instance.Activate($"priravik://priravik.127.0.0.1:{program.Port}/join?roomid=r-demo");
            Assert.True(program.RunUntil(() => program.Screen.Contains("[button Exit Space]") && program.Screen.Contains("Demo Space")), program.Screen);
            program.Quit();
        }

        [Fact]
        public void TooOldAVersionShowsTheForcedUpdateWithTheReleaseLink()
        {
            using var program = new RunningProgram();
            // The product's minimum release is raised above the running version, so the forced
            // update replaces the sign-in.
            program.Data.products[0].minimumRelease.version = "2026.1.0";
            var opened = Browser();
            Assert.True(program.RunUntilShown("The minimum required client version is 2026.1.0."), program.Screen);
            Assert.DoesNotContain("[button Sign In]", program.Screen);
            ScreenReader.Click("Download");
            // Download opens the current release's URL, not anything taken from the minimum
            // release.
            Assert.Equal(new[] { program.Data.products[0].currentRelease.url }, opened);
            program.Quit();
        }

        [Fact]
        public void NewerReleaseIsOfferedBesideTheSignIn()
        {
            using var program = new RunningProgram();
            // The "{ver}" placeholder in updateMessage is filled with the release version, giving
            // "Version 2025.6.1 is out." next to the sign-in.
            program.Data.products[0].currentRelease = new RestMetaCommunication.Release { version = "2025.6.1", url = "http://127.0.0.1/downloads/priravik-2025.6.1", updateMessage = "Version {ver} is out." };
            var opened = Browser();
            Assert.True(program.RunUntilShown("Version 2025.6.1 is out."), program.Screen);
            Assert.Contains("[button Sign In]", program.Screen);
            ScreenReader.Click("Download Update");
            // As with single sign-on, handing the download to the browser makes the program quit.
            Assert.True(program.RunUntil(() => Player.HasQuit, 5));
            Assert.Equal(new[] { "http://127.0.0.1/downloads/priravik-2025.6.1" }, opened);
            program.Quit();
        }

        [Fact]
        public void RefusedRoomConnectionShowsTheFailureDialog()
        {
            using var program = new RunningProgram();
            program.LogIn();
            // Meanwhile the space's owner has been taken off its members (as another admin would).
            program.Data.Room("r-demo").members.Remove("u-alice");
            ScreenReader.Click("Close");
            ScreenReader.Click("Demo Space");
            // The Controls popup of the join goes as the session ends, the frame after the dialog opens.
            Assert.True(program.RunUntil(() => program.Screen.Contains("Unable to join space. You are not a member of this space.") && !program.Screen.Contains("Controls")), program.Screen);
            // Click returns whether it found the button, so asserting on it catches a dialog that
            // has no Close button.
            Assert.True(ScreenReader.Click("Close"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Unable to join space.")), program.Screen);
            program.Quit();
        }

        /// <summary>The addresses handed to the system browser (the stand-in logs each).</summary>
        private static ConcurrentQueue<string> Browser()
        {
            var opened = new ConcurrentQueue<string>();
            // Every log message that starts with the prefix is queued with the prefix cut off; for
            // example, "Application.OpenURL: a/b" queues "a/b". Assert.Equal then compares the
            // queue in the order the messages arrived.
            Application.logMessageReceived += (message, stack, type) =>
            {
                if (message.StartsWith("Application.OpenURL: "))
                    opened.Enqueue(message.Substring("Application.OpenURL: ".Length));
            };
            return opened;
        }
    }
}
