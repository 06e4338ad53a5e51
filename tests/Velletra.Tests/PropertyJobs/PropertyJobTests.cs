using System;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Tests.PresenceJobs;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PropertyJobs
{
    /// <summary>Property editing (39) as the running program does it: the object context menu's Name entry opens the properties panel.</summary>
    [Collection("UnityEngine")]
    public class PropertyJobTests
    {
        [Fact]
        public void RenamingABoardInThePropertiesPanelPostsTheNewName()
        {
            using var program = Presence.Join();
            Assert.True(ScreenReader.Click("Whiteboard"), program.Screen);
            Assert.True(program.RunUntilShown("anywhere on the floor to insert"), program.Screen);
            HostInput.SetMousePosition(new Vector2(Screen.width / 2f, Screen.height / 3f));
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            Player.Frame();
            HostInput.SetMouseButton(0, false);
            Assert.True(program.RunUntil(() => UnityEngine.Object.FindObjectOfType<Velletra.UI.Content.Boards.BoardTopBarBindings>(true) != null), program.Screen);
            UnityEngine.Object.FindObjectOfType<Velletra.UI.Content.Boards.BoardTopBarBindings>(true)
                .OpenContextMenu(new VelletraPointerEvent(Singletons.DesktopUIPointerContext(), UnityEngine.EventSystems.EventSystem.current));
            Assert.True(program.RunUntilShown("[button Edit Name]", 5), program.Screen);
            Assert.True(ScreenReader.Click("Edit Name"));
            Assert.True(program.RunUntilShown("Properties: Whiteboard", 5), program.Screen);
            Assert.True(program.RunUntil(() => ScreenReader.Type("Const", "Plan\n"), 5), program.Screen);
            Assert.True(program.RunUntil(() => Journal(program).OfType<OpPropertyUpdateLive>().Any(op => op.Property.ToString().EndsWith("/name"))), program.Screen);
            Assert.True(program.RunUntilShown("Properties: Plan", 5), program.Screen);
            program.Quit();
        }

        private static OpLive[] Journal(RunningProgram program) => program.Data.Room("r-demo").journal.ToArray()
            .Select(e => OpLive.FromOp(JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op)).ToArray();
    }
}
