using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Example;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>Job 33: the 2D tools on a board, and clearing it.</summary>
    [Collection("UnityEngine")]
    public class DrawingTests
    {
        /// <summary>
        /// Pen, line, square, a red pen and the eraser each leave their stroke on the board they were
        /// drawn on (not the other one); Clear Drawings removes them all.
        /// </summary>
        [Fact]
        public void EachDrawToolLeavesItsStrokeAndClearRemovesThem()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width * 0.3f, Screen.height / 3f));
            PlaceBoard(program, new Vector2(Screen.width * 0.7f, Screen.height / 3f));
            var id = Id(board).ToString();
            OpLine2d Stroke(string tool, Vector2 from)
            {
                var before = Journal(program).Count(op => op.Line2D != null);
                if (tool != null)
                    Assert.True(ScreenReader.Click(tool), program.Screen);
                Drag(OnSurface(board, from), new Vector2(8, -5));
                Assert.True(program.RunUntil(() => Journal(program).Count(op => op.Line2D != null) > before, 10), program.Screen);
                return Journal(program).Last(op => op.Line2D != null).Line2D;
            }
            Assert.True(ScreenReader.Click("Draw"));
            var pen = Stroke(null, new Vector2(-100, 60));
            Assert.StartsWith(id, pen.ContextualId);
            Assert.True(pen.Points.Count > 2);
            OpenTool(program, "Draw", "Square");
            Assert.Equal(2, Stroke("Line", new Vector2(-100, 20)).Points.Count);
            var square = Stroke("Square", new Vector2(-100, -20));
            // A closed outline from the top edge's middle round the four corners of the drag.
            Assert.Equal(6, square.Points.Count);
            Assert.Equal(square.Points[0], square.Points[5]);
            Assert.Equal(2, square.Points.Skip(1).Take(4).Select(p => p.X).Distinct().Count());
            Assert.Equal(2, square.Points.Skip(1).Take(4).Select(p => p.Y).Distinct().Count());
            Assert.True(ScreenReader.Click("Red"));
            var red = Stroke("Pen", new Vector2(0, 60));
            Assert.True(red.Color.R > 0.5f && red.Color.G < 0.5f, red.Color.ToString());
            var erased = Stroke("Eraser", new Vector2(-100, 60));
            Assert.Equal(0, erased.Color.A);

            // Escape leaves the eraser for Explore, where a right click opens the board's menu.
            HostInput.SetKey(KeyCode.Escape, true);
            Player.Frame();
            HostInput.SetKey(KeyCode.Escape, false);
            Assert.True(program.RunUntil(() => Singletons.DesktopScenePointerContext().Get<ModeController>().CurrentMode is ExplorerMode), program.Screen);
            ContextMenu(program, OnSurface(board, new Vector2(100, -60)), "Clear Drawings");
            Assert.True(ScreenReader.Click("Clear Drawings"));
            Assert.Equal(5, Posted(program, op => op.RemoveOps != null).RemoveOps.OpsToRemove.Count);
            program.Quit();
        }
    }
}
