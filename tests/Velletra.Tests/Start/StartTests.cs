using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityHost;
using Velletra.Example;
using Velletra.Server;
using Xunit;

namespace Velletra.Tests.Start
{
    /// <summary>
    /// The program's start as the example runs it, against the server stand-in: boot to the login
    /// menu, log in as a user the stand-in holds, see that user's spaces, join one, quit.
    /// </summary>
    [Collection("UnityEngine")]
    public class StartTests
    {
        [Fact]
        public void BootsLogsInJoinsASpaceAndQuits()
        {
            var server = Velletra.Server.Program.Build(ServerData.Load(SeedPath()), 0);
            // Started and stopped off this thread: the player makes it the main thread (its own SynchronizationContext).
            Assert.True(Task.Run(() => server.StartAsync()).Wait(TimeSpan.FromSeconds(20)));
            // Every exception the program logs on the way fails the run.
            var exceptions = new ConcurrentQueue<string>();
            Application.LogCallback onLog = (message, stack, type) => { if (type == LogType.Exception) exceptions.Enqueue(message + "\n" + stack); };
            Application.logMessageReceivedThreaded += onLog;
            try
            {
                var port = new Uri(server.Urls.First()).Port;
                Player.Reset();
                // A fresh user profile: no saved token, so the program starts logged out.
                Application.persistentDataPath = Directory.CreateTempSubdirectory("velletra-start").FullName;
                // As the link on the example's command line does: the server host comes from it.
                CommandLineArgHandler.HandleCommandLineArguments(new[] { "example", $"priravik://127.0.0.1:{port}/open" });
                Velletra.Example.Program.Boot(Velletra.Example.Program.FindPrefabFolder());

                Assert.True(RunUntilShown("[button Sign In]"), ScreenReader.Read());
                Assert.True(ScreenReader.Type("Email", "alice@example.com"));
                Assert.True(ScreenReader.Type("Password", "velletra-demo"));
                Assert.True(ScreenReader.Click("Sign In"));

                Assert.True(RunUntilShown("Demo Space"), ScreenReader.Read());
                Assert.Contains("Workshop", ScreenReader.Read());
                // A first run opens the welcome popup over the home menu (when the version check
                // is in); it is closed first, as the user would.
                for (var attempt = 0; attempt < 3; attempt++)
                {
                    if (ScreenReader.Read().Contains("Welcome to PriraVik"))
                        ScreenReader.Click("Close");
                    ScreenReader.Click("Demo Space");
                    if (RunUntilShown("[button Exit Space]", 10))
                        break;
                }
                Assert.True(RunUntilShown("[button Exit Space]", 1), ScreenReader.Read());

                Application.Quit();
                Assert.True(RunUntil(() => Player.HasQuit));
                Assert.Empty(exceptions);
            }
            finally
            {
                Application.logMessageReceivedThreaded -= onLog;
                Task.Run(() => server.StopAsync()).Wait(TimeSpan.FromSeconds(10));
            }
        }

        private static bool RunUntilShown(string text, int seconds = 30) => RunUntil(() => ScreenReader.Read().Contains(text), seconds);

        /// <summary>Real-time frames: the program waits on the server between them.</summary>
        private static bool RunUntil(Func<bool> condition, int seconds = 30)
        {
            var clock = Stopwatch.StartNew();
            while (!condition())
            {
                if (clock.Elapsed > TimeSpan.FromSeconds(seconds) || Player.HasQuit)
                    return condition();
                Player.Frame();
                Thread.Sleep(5);
            }
            return true;
        }

        private static string SeedPath()
        {
            for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                var seed = Path.Combine(dir.FullName, "stubs", "Server", "seed.json");
                if (File.Exists(seed))
                    return seed;
            }
            throw new FileNotFoundException("stubs/Server/seed.json");
        }
    }
}
