using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;

namespace Velletra.Tests.EditJobs
{
    /// <summary>
    /// Section 2 table C edit jobs as the running program does them: logged in, in the demo space,
    /// with a whiteboard placed the way the Insert menu places one; checked on what reached the
    /// server stand-in's journal.
    /// </summary>
    [Collection("UnityEngine")]
    public class EditJobTests
    {
        private static RunningProgram Join()
        {
            var program = new RunningProgram();
            program.LogIn();
            program.JoinSpace();
            Assert.True(program.RunUntil(() => Singletons.SessionController().GetConn().ServerConnectionStatus.Value == ConnectionStatusEnum.Connected));
            // The first-run controls popup (and its scrim) covers the scene until closed.
            if (program.Screen.Contains("Controls"))
                Assert.True(ScreenReader.Click("Close"));
            return program;
        }

        private static List<Operation> Journal(RunningProgram program) =>
            program.Data.Room("r-demo").journal.ToArray().Select(e => JournalEntry.Parser.ParseFrom(Convert.FromBase64String(e)).Op).ToList();

        private static bool Posted(RunningProgram program, Func<Operation, bool> op) => program.RunUntil(() => Journal(program).Any(op), 10);

        /// <summary>A whiteboard placed in front of the camera as the Insert menu's placement does it (SplatterMethod).</summary>
        private static PropertyId PlaceWhiteboard(RunningProgram program)
        {
            var cam = Camera.main.transform;
            var placed = SplatterMethod.DoSplatAt(new List<ISplattable> { new BoardsWithNoContentSplattable(new ContentTypeWhiteboard { SizeData = new BoardSizeDataLive() }) },
                cam.position + cam.forward * 10);
            Assert.True(program.RunUntil(() => placed.IsCompleted, 10));
            var id = PropertyDefs.ObjectsContainer.Push(placed.Result.Single());
            Assert.True(program.RunUntil(() => Singletons.SessionObjectTracker().FindGameObjectWithId(id)?.GetComponentInChildren<AnnotationSurfaceController>() != null, 10));
            Player.Frame();
            return id;
        }

        private static Vector3 SurfaceCenter(PropertyId board) =>
            Singletons.SessionObjectTracker().FindGameObjectWithId(board).GetComponentInChildren<DrawingSurfaceParameters>().GetComponent<Collider>().bounds.center;

        /// <summary>Picks the Draw tool's pen (as ToolMenuDrawBindings.Pen does) and drags the mouse across the board's surface.</summary>
        private static void DrawStroke(RunningProgram program, PropertyId board)
        {
            var c = Singletons.DesktopScenePointerContext();
            c.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw2D.Value = PenStateData.PenModeTypes_Draw2D.Draw;
            c.Get<ModeController>().SetNewExplicitMode(new DrawMode(c));
            Drag(Camera.main.WorldToScreenPoint(SurfaceCenter(board)), new Vector2(6, 3));
            Assert.True(Posted(program, op => op.OpCase == Operation.OpOneofCase.Line2D));
        }

        /// <summary>Presses the left button at the point, moves it ten steps and releases it.</summary>
        private static void Drag(Vector2 from, Vector2 step)
        {
            HostInput.SetMousePosition(from);
            Player.Frame();
            HostInput.SetMouseButton(0, true);
            for (var i = 1; i <= 10; i++)
            {
                HostInput.SetMousePosition(from + step * i);
                Player.Frame();
            }
            HostInput.SetMouseButton(0, false);
            Player.Frame();
        }

        private static void Shortcut(KeyCode key)
        {
            HostInput.SetKey(KeyCode.LeftControl, true);
            HostInput.SetKey(key, true);
            Player.Frame();
            HostInput.SetKey(key, false);
            HostInput.SetKey(KeyCode.LeftControl, false);
            Player.Frame();
        }

        /// <summary>Job 33: a pen stroke across a whiteboard reaches the journal.</summary>
        [Fact]
        public void PenStrokeOnAWhiteboardReachesTheJournal()
        {
            using var program = Join();
            DrawStroke(program, PlaceWhiteboard(program));
            program.Quit();
        }

        /// <summary>Job 40: Ctrl+Z (DefaultMouseUiMode) posts the undo of the stroke, Ctrl+Y its redo.</summary>
        [Fact]
        public void CtrlZUndoesAndCtrlYRedoesTheStroke()
        {
            using var program = Join();
            DrawStroke(program, PlaceWhiteboard(program));
            Shortcut(KeyCode.Z);
            Assert.True(Posted(program, op => op.RemoveOps?.RemovalType == OpRemoveOps.Types.RemovalType.Undo && op.RemoveOps.OpsToRemove.Count > 0));
            Shortcut(KeyCode.Y);
            Assert.True(Posted(program, op => op.RemoveOps?.RemovalType == OpRemoveOps.Types.RemovalType.Redo));
            program.Quit();
        }

        /// <summary>Job 32: the context menu's Hide Part (SetObjectPartVis) hides the board's frame part; Unhide All shows it again.</summary>
        [Fact]
        public void HidePartAndUnhideAllReachTheJournalAndTheScene()
        {
            using var program = Join();
            var board = PlaceWhiteboard(program);
            var frame = board.Push("frame");
            var part = Singletons.SessionObjectTracker().FindGameObjectWithId(frame);
            ObjectActions.SetObjectPartVis(frame, false);
            Assert.True(Posted(program, op => op.PropertyUpdate?.Property == frame.Push("vis").ToString() && !op.PropertyUpdate.Assignment.ToString().Contains("true")));
            Assert.True(program.RunUntil(() => !part.activeInHierarchy, 5));
            ObjectActions.UnhideAll(board);
            Assert.True(program.RunUntil(() => part.activeInHierarchy, 5));
            program.Quit();
        }

        /// <summary>Job 29: with the Interact tool (ToolsMenuBindings.InteractMode) a drag on the board moves it; the new transform reaches the journal.</summary>
        [Fact]
        public void DraggingTheBoardMovesIt()
        {
            using var program = Join();
            var board = PlaceWhiteboard(program);
            var before = Journal(program).Count(op => op.PropertyUpdate?.Property == board.Push("transform").ToString());
            Singletons.DesktopScenePointerContext().Get<ModeController>().SetNewExplicitMode(new SceneInteractionMode());
            Drag(Camera.main.WorldToScreenPoint(SurfaceCenter(board)), new Vector2(20, 0));
            Assert.True(Posted(program, op => op.PropertyUpdate?.Property == board.Push("transform").ToString()) && Journal(program).Count(op => op.PropertyUpdate?.Property == board.Push("transform").ToString()) > before);
            program.Quit();
        }

        /// <summary>Job 35: the Type tool (TypeTextMode) clicked on the board opens the note dialog; the typed note reaches the journal.</summary>
        [Fact]
        public void TypedNoteOnTheBoardReachesTheJournal()
        {
            using var program = Join();
            var board = PlaceWhiteboard(program);
            Singletons.DesktopScenePointerContext().Get<ModeController>().SetNewExplicitMode(new TypeTextMode());
            Drag(Camera.main.WorldToScreenPoint(SurfaceCenter(board)), Vector2.zero);
            Assert.True(program.RunUntilShown("[button Done]", 5), program.Screen);
            Assert.True(ScreenReader.Type("Note", "Check the hinge"));
            Assert.True(ScreenReader.Click("Done"));
            Assert.True(Posted(program, op => (op.Text2D ?? (object)op.Text2DModify)?.ToString().Contains("Check the hinge") == true));
            program.Quit();
        }

        /// <summary>Job 41: a script's space link (holo.openSpace through the room's LinkFollower) asks to jump; Jump joins that space.</summary>
        [Fact]
        public void ScriptedSpaceLinkJumpsToTheOtherSpace()
        {
            using var program = Join();
            Assert.NotNull(Singletons.SessionController().RoomSystem.ScriptSys.LoadAndExecuteModule("holo.openSpace('r-workshop', 'Go to {name}?');", "link", "1.0.0"));
            Assert.True(program.RunUntilShown("[button Jump]", 10), program.Screen);
            Assert.Contains("Go to Workshop?", program.Screen);
            Assert.True(ScreenReader.Click("Jump"));
            Assert.True(program.RunUntil(() => Singletons.SessionController().SessionId.Value == "r-workshop" && program.Screen.Contains("Workshop") && program.Screen.Contains("[button Exit Space]")), program.Screen);
            program.Quit();
        }

        /// <summary>Job 37: the Measure tool (MeasuringMode) clicked at two points of the board shows the distance between them.</summary>
        [Fact]
        public void MeasuringTwoPointsGivesTheirDistance()
        {
            using var program = Join();
            var board = PlaceWhiteboard(program);
            var c = Singletons.DesktopScenePointerContext();
            c.Get<ModeController>().SetNewExplicitMode(new MeasuringMode());
            Vector2 centre = Camera.main.WorldToScreenPoint(SurfaceCenter(board));
            var points = new[] { centre - new Vector2(30, 0), centre + new Vector2(30, 0) };
            foreach (var p in points)
                Drag(p, Vector2.zero);
            Physics.Raycast(Camera.main.ScreenPointToRay(points[0]), out var a);
            Physics.Raycast(Camera.main.ScreenPointToRay(points[1]), out var b);
            var measured = c.Get<DisplaySpaceDataContainer>().Get<MeasuringDataHandler>().CurrentWorldSpaceDistance.Value;
            Assert.InRange(measured, Vector3.Distance(a.point, b.point) * 0.95f, Vector3.Distance(a.point, b.point) * 1.05f);
            program.Quit();
        }
    }
}
