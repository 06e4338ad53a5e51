using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Example;
using Velletra.Tests.XrJobs;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>The 2D tools on a board, and clearing it; a 3D stroke in the air.</summary>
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

            // Clear Drawings removes the strokes this computer's journal holds: the last one comes back from the server first.
            Assert.True(program.RunUntil(() => Singletons.SessionController().LiveJournal.GetAllJournalObjectsUnderRoot(Id(board))
                .Sum(o => o.LiveOps.Values.Count(l => l.Visible.Value && l.Op is Velletra.Comm.Comm.LocalTypes.OpCreateNewThingLive)) == 5, 10), program.Screen);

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

        /// <summary>From the 2D eraser, the Draw 3D button switches to 3D drawing.</summary>
        [Fact]
        public void Draw3dFromTheEraserSwitchesTo3dDrawing()
        {
            using var program = Join();
            var modes = Singletons.DesktopScenePointerContext().Get<ModeController>();
            OpenTool(program, "Draw", "Eraser");
            Assert.True(ScreenReader.Click("Eraser"));
            Assert.True(program.RunUntil(() => modes.ExplicitMode.Value is DrawingEraserMode), program.Screen);
            Assert.True(ScreenReader.Click("Draw 3D"), program.Screen);
            Assert.True(program.RunUntil(() => modes.ExplicitMode.Value is Draw3DMode), program.Screen);
            program.Quit();
        }

        /// <summary>
        /// On the headset (Draw 3D draws from the controller; a desktop press draws nothing in it), a
        /// stroke drawn in the air with the trigger held is posted as one 3D line along the hand's path
        /// and built in the room.
        /// </summary>
        [Fact]
        public void AStrokeInTheAirFollowsTheHand()
        {
            using var program = Headset.Start();
            Assert.True(Headset.Point(program, "Demo Space"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Tools"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Tools Menu"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Draw 3D"), ScreenReader.ReadSpatial());
            Assert.True(Headset.Point(program, "Close"), ScreenReader.ReadSpatial());
            HostXr.RightHand.Position = new Vector3(0.2f, 1.2f, 0.4f);
            HostXr.RightHand.Rotation = Quaternion.LookRotation(Vector3.up);
            Player.Frame();
            HostXr.RightHand.Set(UnityEngine.XR.CommonUsages.triggerButton, true);
            for (var i = 0; i < 10; i++)
            {
                HostXr.RightHand.Position += new Vector3(0.03f, 0.01f, 0);
                Player.Frame();
            }
            HostXr.RightHand.Set(UnityEngine.XR.CommonUsages.triggerButton, false);
            // The trigger pulls on the menu leave a one-point line first; the stroke is the longer one.
            var line = Posted(program, op => op.Line3D?.Points.Count > 1).Line3D;
            Assert.True(line.Points.Count >= 8, line.ToString());
            Assert.Equal(0.03f * (line.Points.Count - 1), line.Points.Last().X - line.Points.First().X, 2);
            Assert.Equal(0, line.Points.Last().Z - line.Points.First().Z, 3);
            Assert.True(program.RunUntil(() => Singletons.SessionController().Draw3DLineController.built3dAnnos.ContainsKey(new Velletra.Comm.Prop.PropertyId(line.ObjectContextPath))), program.Screen);
            program.Quit();
        }
    }
}
