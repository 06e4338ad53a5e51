using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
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
        /// <summary>The server stand-in itself (its sockets), for what happens on the server's side.</summary>
        public ServerState State => server.Services.GetRequiredService<ServerState>();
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
            // A fresh user profile: no saved token, so the program starts logged out.
            Application.persistentDataPath = Directory.CreateTempSubdirectory("velletra-start").FullName;
            commandLine = new[] { "example", link == null ? $"priravik://127.0.0.1:{Port}/open" : link(Port) };
            // The headset the host has, if any, as a new machine has it.
            HostXr.Reset();
            Start();
        }

        private readonly string[] commandLine;

        /// <summary>
        /// As the user starting the program again after it quit: the same command line, user profile
        /// and server.
        /// </summary>
        public void Restart()
        {
            Assert.True(RunUntil(() => Player.HasQuit));
            Start();
        }

        private void Start()
        {
            Player.Reset();
            ReloadScripts();
            // A player process starts with its scheduler object made on the main thread, before a socket
            // an earlier program here left open reports its end from another thread and asks for it.
            Singletons.Scheduler();
            // As the link on the example's command line does: the server host comes from it.
            CommandLineArgHandler.HandleCommandLineArguments(commandLine);
            Velletra.Example.Program.Boot(Velletra.Example.Program.FindPrefabFolder());
        }

        public string Screen => ScreenReader.Read();

        /// <summary>Signs in through the login menu and waits for the home menu's spaces and its welcome popup, when it opens one.</summary>
        public void LogIn(string email = Email, string password = Password)
        {
            Assert.True(RunUntilShown("[button Sign In]"), Screen);
            Assert.True(ScreenReader.Type("Email", email));
            Assert.True(ScreenReader.Type("Password", password));
            Assert.True(ScreenReader.Click("Sign In"));
            Assert.True(RunUntilShown("Demo Space"), Screen);
            Assert.True(RunUntil(() => WelcomeDecided), Screen);
        }

        /// <summary>Whether the home menu has decided on its welcome popup (it does once the server's version is known, and opens it then if it shows).</summary>
        private static bool WelcomeDecided => Singletons.DesktopScenePointerContext()?.Get<DisplaySpaceDataContainer>().Get<DesktopPersistentMenusData>().WelcomeMenuOpenedOnce.Value == true;

        /// <summary>
        /// Bob, another member of the space, starts the program later, with what an earlier user's
        /// server held (objects, files, the space's journal), signs in and joins the space.
        /// </summary>
        public static RunningProgram JoinedLater(ServerData earlier)
        {
            var later = new RunningProgram();
            later.Data.objects.AddRange(earlier.objects);
            foreach (var f in earlier.files)
                later.Data.files[f.Key] = f.Value;
            later.Data.Room("r-demo").journal.AddRange(earlier.Room("r-demo").journal);
            later.LogIn("bob@example.com", "bob-pass");
            later.JoinSpace();
            return later;
        }

        /// <summary>Clicks the space's tile on the home menu (after closing the welcome popup it opens once) and waits for the room canvas.</summary>
        public void JoinSpace(string name = "Demo Space")
        {
            Assert.True(RunUntil(() => WelcomeDecided), Screen);
            if (Screen.Contains("Welcome to PriraVik"))
            {
                Assert.True(ScreenReader.Click("Close"), Screen);
                Assert.True(RunUntil(() => !Screen.Contains("Welcome to PriraVik")), Screen);
            }
            Assert.True(RunUntil(() => ScreenReader.Click(name)), Screen);
            Assert.True(RunUntilShown("[button Exit Space]"), Screen);
            // The room is ready once its live connection is up: what is placed before that is not sent.
            Assert.True(RunUntil(() => Singletons.SessionController().conn?.ServerConnectionStatus.Value == Velletra.Comm.Comm.LiveApi.ConnectionStatusEnum.Connected), Screen);
        }

        /// <summary>Closes the Controls popup that the first join opens while the user's setting asks for it.</summary>
        public void CloseControls()
        {
            if (!Velletra.EngineConnector.UserSettings.Instance.AlwaysOpenControlsScreen.Value)
                return;
            Assert.True(RunUntilShown("Controls"), Screen);
            Assert.True(ScreenReader.Click("Close"), Screen);
            Assert.True(RunUntil(() => !Screen.Contains("Controls")), Screen);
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

        /// <summary>
        /// Turns the mouse wheel down (toward the user) where the mouse stands, a notch a frame through
        /// the example's wheel command, until the item lies wholly in the list; whether it does after
        /// at most ten notches.
        /// </summary>
        public bool ScrollDownInto(RectTransform list, Func<RectTransform> item)
        {
            var notches = 0;
            RunUntil(() =>
            {
                if (Inside(list, item()) || notches == 10)
                    return true;
                Velletra.Example.Program.Execute("wheel -1");
                notches++;
                return false;
            });
            return Inside(list, item());
        }

        /// <summary>Whether the item lies wholly in the list on the screen.</summary>
        public static bool Inside(RectTransform list, RectTransform item)
        {
            var corners = Corners(item);
            return RectTransformUtility.RectangleContainsScreenPoint(list, corners[0], null) && RectTransformUtility.RectangleContainsScreenPoint(list, corners[2], null);
        }

        /// <summary>The element's corners on the screen: bottom left, top left, top right, bottom right.</summary>
        public static Vector3[] Corners(RectTransform element)
        {
            var corners = new Vector3[4];
            element.GetWorldCorners(corners);
            return corners;
        }

        /// <summary>The element's centre on the screen.</summary>
        public static Vector2 Centre(RectTransform element)
        {
            var corners = Corners(element);
            return (corners[0] + corners[2]) / 2f;
        }

        /// <summary>Quits as the user does and checks that nothing threw on the way.</summary>
        public void Quit()
        {
            Application.Quit();
            Assert.True(RunUntil(() => Player.HasQuit));
            Assert.True(Exceptions.IsEmpty, string.Join("\n", Exceptions));
        }

        public void Dispose()
        {
            Application.logMessageReceivedThreaded -= onLog;
            // As the process ending: tests after this one (a process task failing, say) no longer reach
            // the program's handlers.
            DropTheAppsHandlers();
            Task.Run(() => server.StopAsync()).Wait(TimeSpan.FromSeconds(10));
            // Its configuration's file watchers go with it (the system allows a user only so many).
            Task.Run(() => server.DisposeAsync().AsTask()).Wait(TimeSpan.FromSeconds(10));
        }

        /// <summary>The app's static fields as they were before the first program here ran (with their collections' items).</summary>
        private static List<(FieldInfo Field, object Value, object[] Items)> firstStatics;

        /// <summary>
        /// As a new player process does (Unity reloads the scripts on each start): the app's static
        /// fields, left by an earlier program in this test process, go back to their first values.
        /// </summary>
        private static void ReloadScripts()
        {
            DropTheAppsHandlers();
            if (firstStatics == null)
            {
                firstStatics = new List<(FieldInfo, object, object[])>();
                foreach (var type in typeof(Singletons).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
                {
                    try
                    {
                        foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral))
                        {
                            var value = f.GetValue(null);
                            firstStatics.Add((f, value, Items(value)));
                        }
                    }
                    catch (TypeInitializationException)
                    {
                    }
                }
                return;
            }
            foreach (var (field, value, items) in firstStatics)
            {
                if (!field.IsInitOnly)
                    field.SetValue(null, value);
                if (items == null)
                    continue;
                value.GetType().GetMethod("Clear", Type.EmptyTypes).Invoke(value, null);
                foreach (var item in items)
                {
                    if (value is IDictionary d)
                        d.Add(((DictionaryEntry)item).Key, ((DictionaryEntry)item).Value);
                    else
                        value.GetType().GetMethod("Add", new[] { item.GetType() })?.Invoke(value, new[] { item });
                }
            }
        }

        /// <summary>
        /// Handlers the program hooked into the static events of the engine, the drop hook and the base
        /// library go with it.
        /// </summary>
        private static void DropTheAppsHandlers()
        {
            foreach (var f in new[] { typeof(Application).Assembly, typeof(B83.Win32.UnityDragAndDropHook).Assembly, typeof(Velletra.Base.Core.DebugOutput).Assembly }.SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters).SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)))
            {
                if (!f.IsInitOnly && typeof(Delegate).IsAssignableFrom(f.FieldType) && f.GetValue(null) is Delegate handlers)
                    f.SetValue(null, Delegate.Combine(handlers.GetInvocationList()
                        .Where(h => h.Method.Module.Assembly == f.DeclaringType.Assembly || h.Method.Module.Assembly == typeof(RunningProgram).Assembly).ToArray()));
            }
        }

        /// <summary>A collection's items, to refill it with; null for anything else.</summary>
        private static object[] Items(object value)
        {
            if (value is IDictionary d)
            {
                var entries = new List<object>();
                for (var entry = d.GetEnumerator(); entry.MoveNext();)
                    entries.Add(entry.Entry);
                return entries.ToArray();
            }
            if (value is IEnumerable e && !(value is string) && !(value is Array) && value.GetType().GetMethod("Clear", Type.EmptyTypes) != null)
                return e.Cast<object>().ToArray();
            return null;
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
