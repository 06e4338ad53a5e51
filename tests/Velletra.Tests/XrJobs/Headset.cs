using System.IO;
using System.Reflection;
using UnityEngine;
using UnityHost;
using Velletra.EngineConnector;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.XrJobs
{
    /// <summary>
    /// Starts the program on the XR stand-in as a user does: XR Device chosen in Settings, Restart, and
    /// the program started again on the same user profile, where the loader starts the host's headset.
    /// </summary>
    public static class Headset
    {
        /// <summary>Chooses the device in a first program and returns the restarted one, at its login menu.</summary>
        public static RunningProgram Start(string device = "Meta Quest", bool attached = true)
        {
            HostXr.Reset();
            string profile;
            using (var first = new RunningProgram())
            {
                profile = Application.persistentDataPath;
                var restarted = ChooseDevice(first, device);
                Assert.True(File.Exists(restarted), "the player was not started again");
                Assert.Empty(first.Exceptions);
            }
            HostXr.HeadsetAttached = attached;
            return Restarted(profile);
        }

        /// <summary>
        /// Logs in, opens Settings in the demo space and picks the XR device; the Restart dialog quits the
        /// program and starts the player again. Returns the file the started player leaves.
        /// </summary>
        public static string ChooseDevice(RunningProgram program, string device)
        {
            // The player the client starts again: here a script beside its data folder noting that it ran.
            var folder = Directory.CreateTempSubdirectory("velletra-player").FullName;
            var ran = Path.Combine(folder, "ran");
            File.WriteAllText(Path.Combine(folder, "Player.exe"), "#!/bin/sh\ntouch '" + ran + "'\n");
            File.SetUnixFileMode(Path.Combine(folder, "Player.exe"), UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            Application.dataPath = Path.Combine(folder, "Player_Data");

            program.LogIn();
            program.JoinSpace();
            if (program.RunUntilShown("Controls", 5))
                ScreenReader.Click("Close");
            Assert.True(ScreenReader.Click("Settings"), program.Screen);
            Assert.True(program.RunUntilShown("XR Device"), program.Screen);
            Assert.True(ScreenReader.Click("XR Device"), program.Screen);
            Assert.True(program.RunUntilShown(device), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Click(device)), program.Screen);
            Assert.True(program.RunUntilShown("[button Restart]"), program.Screen + string.Join("\n", program.Exceptions));
            Assert.True(ScreenReader.Click("Restart"));
            Assert.True(program.RunUntil(() => Player.HasQuit && File.Exists(ran)));
            return ran;
        }

        /// <summary>
        /// The restarted player on the user's profile (with its own server stand-in, so the login the
        /// profile kept is not known there and the user logs in again).
        /// </summary>
        public static RunningProgram Restarted(string profile)
        {
            var program = new RunningProgram();
            // RunningProgram starts on a fresh profile: until it can be given one, the restarted player's
            // settings are read again from the kept profile before its first frame.
            Application.persistentDataPath = profile;
            typeof(UserSettings).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            CommandLineArgHandler.HandleCommandLineArguments(new[] { "example", $"priravik://127.0.0.1:{program.Port}/open" });
            return program;
        }
    }
}
