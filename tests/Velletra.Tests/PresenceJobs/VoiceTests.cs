using System.Linq;
using Velletra.EngineConnector;
using Velletra.Example;
using Velletra.SystemProxyStandIn;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Voice: the own row's Mute in the users list mutes this user for everyone and on the
    /// microphone; another user's Mute and Mute All (after a confirmation) mute Bob on his own client
    /// (the same system proxy); Bob's context menu (a right click on his row) has Mute For Me, for
    /// this user only, and Mute, for everyone; the voice settings pick the microphone and speaker and
    /// restart voice and video.
    /// </summary>
    [Collection("UnityEngine")]
    public class VoiceTests
    {
        [Fact]
        public void MuteSelfAnotherUserAndEveryone()
        {
            using var devices = new Devices();
            using var program = Presence.Join();
            using var bob = new SecondClient(program);
            SessionUserWrapper Bob() => Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(u => !u.IsLocalUser);
            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            // The own row comes first; once muted it reads Muted, so the next Mute is Bob's.
            Assert.True(ScreenReader.Click("Mute"));
            Assert.True(program.RunUntil(() => Singletons.SessionController().UsersController.LocalUser.Value.User.Muted.Value && devices.Host.Sessions.Count(s => s.Muted) == 1), program.Screen);
            Assert.True(program.RunUntilShown("[button Unmute Yourself]"), program.Screen);

            // Bob's client applies the mute asked of it: his microphone too.
            Assert.True(ScreenReader.Click("Mute"));
            Assert.True(program.RunUntilShown("[button Yes]"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Assert.True(program.RunUntil(() => Bob().User.Muted.Value && devices.Host.Sessions.Count(s => s.Muted) == 2), program.Screen);
            bob.Do("click Unmute Yourself");
            Assert.True(program.RunUntil(() => !Bob().User.Muted.Value && devices.Host.Sessions.Count(s => s.Muted) == 1), program.Screen);
            Assert.True(ScreenReader.Click("Mute All"));
            Assert.True(program.RunUntilShown("[button Yes]"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Assert.True(program.RunUntil(() => Bob().User.Muted.Value && devices.Host.Sessions.Count(s => s.Muted) == 2), program.Screen);
            bob.Quit();
            program.Quit();
        }

        [Fact]
        public void MuteAnotherUserForMeAndForEveryoneFromHisContextMenu()
        {
            using var devices = new Devices();
            using var program = Presence.Join();
            using var bob = new SecondClient(program);
            SessionUserWrapper Bob() => Singletons.SessionController().UsersController.AllUsers.FirstOrDefault(u => !u.IsLocalUser);
            Assert.True(program.RunUntilShown("[button Bob]"), program.Screen);
            // Mute For Me mutes him in the levels this user keeps for others.
            Assert.True(Presence.RightClick("Bob"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Mute For Me"), 5), program.Screen);
            var level = UserSettings.Instance.AudioLevelsMemory.GetVolumeSettingForUser(Bob().User.Id, "-", Bob().User.DeviceState.Value.DeviceId ?? "-");
            Assert.True(program.RunUntil(() => level.Value.Muted), program.Screen);
            // The menu's Mute (its entry Mute Globally) mutes him for everyone after a confirmation: on his own client, his microphone too.
            Assert.True(Presence.RightClick("Bob"));
            Assert.True(program.RunUntil(() => ScreenReader.Click("Mute Globally"), 5), program.Screen);
            Assert.True(program.RunUntilShown("[button Yes]"), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Assert.True(program.RunUntil(() => Bob().User.Muted.Value && devices.Host.Sessions.Count(s => s.Muted) == 1), program.Screen);
            bob.Do("wait Unmute Yourself");
            bob.Quit();
            program.Quit();
        }

        [Fact]
        public void PickMicrophoneAndSpeakerThenResetVoiceAndVideo()
        {
            using var devices = new Devices();
            using var program = Presence.Join();
            Assert.True(ScreenReader.Click("Settings"));
            Assert.True(program.RunUntilShown("[button Stand-in Speakers]"), program.Screen);
            Assert.True(ScreenReader.Click("Stand-in Microphone"));
            Assert.True(ScreenReader.Click("Stand-in Speakers"));
            var proxy = devices.Host.Sessions.Single();
            Assert.True(program.RunUntil(() => Equals(proxy.AudioInput, HostDevices.Microphone) && Equals(proxy.AudioOutput, HostDevices.Speaker)));

            Assert.True(ScreenReader.Click("Reset Voice and Video"));
            Assert.True(program.RunUntil(() => proxy.Starts == 2), program.Screen);
            Assert.Equal(HostDevices.Microphone, proxy.AudioInput);
            Assert.Equal(HostDevices.Speaker, proxy.AudioOutput);
            program.Quit();
        }
    }
}
