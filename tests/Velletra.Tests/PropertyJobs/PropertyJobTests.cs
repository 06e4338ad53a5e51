using System.Linq;
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.PropertyJobs
{
    /// <summary>Property editing through the object context menu, the space's options and the properties panel.</summary>
    [Collection("UnityEngine")]
    public class PropertyJobTests
    {
        /// <summary>Edit Transform moves the board; Edit Name takes a typed name; its row switched to an expression refuses one that does not parse and takes one that does.</summary>
        [Fact]
        public void TransformAndNameAreEditedAndABrokenExpressionIsRefused()
        {
            using var program = Editing.Join();
            var board = Editing.PlaceWhiteboard(program);
            Editing.ContextMenu(program, board);
            Assert.True(ScreenReader.Click("Edit Transform"), program.Screen);
            Assert.True(program.RunUntilShown("[input X]"), program.Screen);
            Assert.True(ScreenReader.Type("X", "1.5\n"));
            Assert.True(program.RunUntil(() => Mathf.Abs(board.transform.position.x - 1.5f) < 0.01f), program.Screen);

            Editing.ContextMenu(program, board);
            Assert.True(ScreenReader.Click("Edit Name"), program.Screen);
            Assert.True(program.RunUntilShown("[input Const] Whiteboard 1"), program.Screen);
            Assert.True(ScreenReader.Type("Const", "Alpha\n"));
            Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.Property.ToString().EndsWith("/name") && op.ToOp().ToString().Contains("\"Alpha\"")), program.Screen);
            Assert.True(program.RunUntilShown("[input Const] Alpha"), program.Screen);
            Assert.True(ScreenReader.Click("Advanced"));
            Assert.True(program.RunUntilShown("[button Value]"), program.Screen);
            Editing.Choose(program, "Value", "Expression");
            Assert.True(program.RunUntil(() => ScreenReader.Type("Expression", "'Plan ' +\n"), 5), program.Screen);
            Assert.True(ScreenReader.Type("Expression", "'Plan ' + 2\n"));
            Assert.True(program.RunUntilShown("Properties: Plan 2"), program.Screen);
            Assert.DoesNotContain(Editing.Journal(program).OfType<OpPropertyUpdateLive>(), op => op.ToOp().ToString().Contains("'Plan ' +\""));
            program.Quit();
        }

        /// <summary>The space's options open its properties: fog is turned on and its density set, as the room's look shows.</summary>
        [Fact]
        public void SpacePropertiesTurnOnTheFog()
        {
            using var program = Editing.Join();
            Assert.True(ScreenReader.Click("Space Options"), program.Screen);
            Assert.True(ScreenReader.Click("Space Properties"), program.Screen);
            Assert.True(program.RunUntilShown("Skybox Tint"), program.Screen);
            Assert.True(ScreenReader.Click("On"));
            Assert.True(program.RunUntil(() => RenderSettings.fogDensity > 0.09f), program.Screen);
            // The density's slider reaches from 0 to 1: a typed 0.5 is taken, a typed 3 is held at 1.
            Assert.True(ScreenReader.Type("Value", "0.5\n"));
            Assert.True(program.RunUntil(() => Mathf.Abs(RenderSettings.fogDensity - 0.05f) < 0.001f), program.Screen);
            Assert.True(ScreenReader.Type("Value", "3\n"));
            Assert.True(program.RunUntil(() => Mathf.Abs(RenderSettings.fogDensity - 0.1f) < 0.001f), program.Screen);
            Assert.True(Editing.Posted<OpPropertyUpdateLive>(program, op => op.Property.ToString() == "/room/fog"), program.Screen);
            program.Quit();
        }

        /// <summary>Ctrl+N asks for a property path and opens the properties of what it names.</summary>
        [Fact]
        public void CtrlNOpensThePropertiesOfAPath()
        {
            using var program = Editing.Join();
            Editing.Shortcut(KeyCode.N);
            Assert.True(program.RunUntilShown("[input Property Path]"), program.Screen);
            Assert.True(ScreenReader.Type("Property Path", "/room"));
            Assert.True(ScreenReader.Click("Go"));
            Assert.True(program.RunUntilShown("Properties: Environment"), program.Screen);
            program.Quit();
        }
    }
}
