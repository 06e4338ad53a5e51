using System;
using System.Collections.Concurrent;
using System.Linq;
using Velletra.Base.Scheduler;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PresenceJobs
{
    /// <summary>
    /// Another user (Bob) in the running program's demo space: his own connection to the server
    /// stand-in, on its own thread, as a second client is. Also what the stand-in holds of the space.
    /// </summary>
    public sealed class Presence : IDisposable
    {
        public readonly SessionCommunication Conn;
        public readonly ConcurrentQueue<TransientEntry> Received = new ConcurrentQueue<TransientEntry>();
        private readonly ThreadScheduler scheduler = new ThreadScheduler("presence-bob");

        /// <summary>Logs Bob (a seeded member of the demo space) in and joins him.</summary>
        public Presence(RunningProgram program)
        {
            var ep = RestApiEndpoint.ParseFromHostname($"127.0.0.1:{program.Port}");
            var token = System.Threading.Tasks.Task.Run(() => new RestUserCommunication(ep, new FrameworkNetworkRequestImplementation())
                .PostLocalAccountLoginAsync(new RestUserCommunication.LoginRequest { email = "bob@example.com", password = "bob-pass" })).Result;
            Conn = new SessionCommunication(() => new SessionWebsocket(scheduler), scheduler);
            Conn.TransientEvent += Received.Enqueue;
            scheduler.InsertTaskImmediate(() => Conn.Initialize(ep.WithAuthorization(token.token), "r-demo"));
            Assert.True(program.RunUntil(() => Conn.LocalCommUser.Value != null));
        }

        /// <summary>Runs on Bob's client thread.</summary>
        public void Do(Action action) => scheduler.InsertTaskImmediate(action);

        /// <summary>The other connection in the space: the running program's user as Bob sees it.</summary>
        public ISessionCommunicationRemoteUser Program => Conn.ConnectedUsers.ToList().FirstOrDefault();

        public void Dispose()
        {
            Do(Conn.Shutdown);
            scheduler.Dispose();
        }

        /// <summary>Logs in, joins the demo space and closes the controls popup the first join shows.</summary>
        public static RunningProgram Join()
        {
            var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            return program;
        }

        /// <summary>Right-clicks the visible control with the label, as ScreenReader.Click left-clicks it.</summary>
        public static bool RightClick(string label)
        {
            var target = UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Selectable>()
                .FirstOrDefault(s => s.isActiveAndEnabled && s.GetComponentsInChildren<TMPro.TMP_Text>().FirstOrDefault(t => !string.IsNullOrWhiteSpace(t.text))?.text.Trim() == label);
            if (target == null)
                return false;
            ClickAt(RunningProgram.Centre((UnityEngine.RectTransform)target.transform), 1);
            return true;
        }

        /// <summary>Moves the mouse to the screen point and clicks the button (0 left, 1 right) there.</summary>
        public static void ClickAt(UnityEngine.Vector2 point, int button = 0)
        {
            UnityHost.HostInput.SetMousePosition(point);
            UnityHost.Player.Frame();
            UnityHost.HostInput.SetMouseButton(button, true);
            UnityHost.Player.Frame();
            UnityHost.HostInput.SetMouseButton(button, false);
            UnityHost.Player.Frame();
        }

        /// <summary>The demo space's journal operations, each as its protobuf JSON.</summary>
        public static string[] Journal(RunningProgram program) =>
            program.Data.Room("r-demo").journal.ToArray().Select(e => JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op.ToString()).ToArray();
    }
}
