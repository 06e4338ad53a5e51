using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using UnityHost;
using Velletra.Example;
using Velletra.Server;
using Xunit;

namespace Velletra.Tests.Start
{
    /// <summary>
    /// The program as the example starts it, against the server stand-in (seeded from
    /// stubs/Server/seed.json) on a free loopback port, with a fresh user profile. Every exception
    /// the program logs is kept in <see cref="Exceptions"/>. Tests using it carry
    /// [Collection("UnityEngine")].
    /// </summary>
    public sealed class RunningProgram : IDisposable
    {
        public const string Email = "alice@example.com";
        public const string Password = "velletra-demo";

        /// <summary>What the server stand-in holds; tests read it to see what reached the server.</summary>
        public readonly ServerData Data;
        public readonly int Port;
        public readonly ConcurrentQueue<string> Exceptions = new ConcurrentQueue<string>();
        private readonly WebApplication server;
        private readonly Application.LogCallback onLog;

        /// <param name="link">The link on the command line; by default it points the program at the stand-in.</param>
        public RunningProgram(Func<int, string> link = null)
        {
            Data = ServerData.Load(SeedPath());
            server = Velletra.Server.Program.Build(Data, 0);
            // Started and stopped off this thread: the player makes it the main thread (its own SynchronizationContext).
            Assert.True(Task.Run(() => server.StartAsync()).Wait(TimeSpan.FromSeconds(20)));
            Port = new Uri(server.Urls.First()).Port;
            onLog = (message, stack, type) => { if (type == LogType.Exception) Exceptions.Enqueue(message + "\n" + stack); };
            Application.logMessageReceivedThreaded += onLog;
            Player.Reset();
            // A fresh user profile: no saved token, so the program starts logged out.
            Application.persistentDataPath = Directory.CreateTempSubdirectory("velletra-start").FullName;
            // As the link on the example's command line does: the server host comes from it.
            CommandLineArgHandler.HandleCommandLineArguments(new[] { "example", link == null ? $"priravik://127.0.0.1:{Port}/open" : link(Port) });
            Velletra.Example.Program.Boot(Velletra.Example.Program.FindPrefabFolder());
        }

        public string Screen => ScreenReader.Read();

        /// <summary>Signs in through the login menu and waits for the home menu's spaces.</summary>
        public void LogIn(string email = Email, string password = Password)
        {
            Assert.True(RunUntilShown("[button Sign In]"), Screen);
            Assert.True(ScreenReader.Type("Email", email));
            Assert.True(ScreenReader.Type("Password", password));
            Assert.True(ScreenReader.Click("Sign In"));
            Assert.True(RunUntilShown("Demo Space"), Screen);
        }

        /// <summary>Clicks the space's tile on the home menu (closing the first-run welcome popup) until the room canvas shows.</summary>
        public void JoinSpace(string name = "Demo Space")
        {
            for (var attempt = 0; attempt < 3; attempt++)
            {
                if (Screen.Contains("Welcome to PriraVik"))
                    ScreenReader.Click("Close");
                ScreenReader.Click(name);
                if (RunUntilShown("[button Exit Space]", 10))
                    break;
            }
            Assert.True(RunUntilShown("[button Exit Space]", 1), Screen);
        }

        public bool RunUntilShown(string text, int seconds = 30) => RunUntil(() => Screen.Contains(text), seconds);

        /// <summary>Real-time frames: the program waits on the server between them.</summary>
        public bool RunUntil(Func<bool> condition, int seconds = 30)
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

        /// <summary>Quits as the user does and checks that nothing threw on the way.</summary>
        public void Quit()
        {
            Application.Quit();
            Assert.True(RunUntil(() => Player.HasQuit));
            Assert.Empty(Exceptions);
        }

        public void Dispose()
        {
            Application.logMessageReceivedThreaded -= onLog;
            Task.Run(() => server.StopAsync()).Wait(TimeSpan.FromSeconds(10));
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
