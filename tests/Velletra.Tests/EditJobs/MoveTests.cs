using System.Linq;
using UnityEngine;
using Velletra.Example;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>Select, grab and move, rotate and scale with the gizmo, snapping.</summary>
    [Collection("UnityEngine")]
    public class MoveTests
    {
        /// <summary>With Interact a board dragged sideways follows the mouse, is claimed while held, and its new place is committed; the other board stays.</summary>
        [Fact]
        public void DraggingABoardMovesItAndCommitsWhereItLands()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width * 0.3f, Screen.height / 3f));
            var other = PlaceBoard(program, new Vector2(Screen.width * 0.7f, Screen.height / 3f));
            var (start, otherStart) = (board.transform.position, other.transform.position);
            Assert.True(ScreenReader.Click("Interact"));
            var claims = Singletons.SessionController().UsersController.LocalUser.Value.User.ClaimedObjects;
            var claimed = false;
            Drag(OnSurface(board), new Vector2(-20, 0), () => claimed = program.RunUntil(() => claims.Contains(Id(board)), 5));
            Assert.True(claimed);
            Assert.True(program.RunUntil(() => Vector3.Distance(JournalPosition(program, Id(board)), board.transform.position) < 0.001f), program.Screen);
            Assert.True(board.transform.position.x < start.x - 0.5f, board.transform.position.ToString());
            Assert.Equal(start.y, board.transform.position.y, 3);
            Assert.Equal(otherStart, other.transform.position);
            Assert.DoesNotContain(Id(board), claims);
            program.Quit();
        }

        /// <summary>Move selects the board and shows the gizmo: its X arrow moves it along X only, the Rotation ring turns it, the Scale handle grows it.</summary>
        [Fact]
        public void TheGizmoMovesRotatesAndScalesTheSelectedBoard()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width / 2f, Screen.height / 3f));
            var start = board.transform.position;
            Assert.True(ScreenReader.Click("Move"));
            Click(0, OnSurface(board, new Vector2(0, 60)));
            Drag(Handle(program, "Axis Mover", Vector3.right), new Vector2(15, 0));
            Assert.True(program.RunUntil(() => JournalPosition(program, Id(board)).x > start.x + 0.3f), program.Screen);
            Assert.Equal(start.y, board.transform.position.y, 3);
            Assert.Equal(start.z, board.transform.position.z, 3);

            OpenTool(program, "Move", "Rotation");
            Assert.True(ScreenReader.Click("Rotation"));
            Drag(Handle(program, "Half Rotator", Vector3.up), new Vector2(0, -15));
            Assert.True(program.RunUntil(() => Mathf.Abs(Mathf.DeltaAngle(Srt(program, board).RotationEuler.Constant.Y, 180)) > 5), program.Screen);
            Assert.Equal(board.transform.eulerAngles.y, Srt(program, board).RotationEuler.Constant.Y, 1);

            // Scaling works along the board's own axes: the handle is dragged away from the gizmo's centre.
            Assert.True(ScreenReader.Click("Scale"));
            var scaler = Handle(program, "Axis Global Mover", board.transform.right);
            Drag(scaler, (scaler - (Vector2)Camera.main.WorldToScreenPoint(Object.FindObjectOfType<GizmoHandler>().transform.position)).normalized * 10);
            Assert.True(program.RunUntil(() => Srt(program, board).Scale.Constant.X > 1.05f), program.Screen);
            Assert.Equal(board.transform.localScale.x, Srt(program, board).Scale.Constant.X, 3);
            program.Quit();
        }

        /// <summary>With Snap To Grid on (the Interact options), a dragged board lands on the grid: its centre on a whole metre along the drag.</summary>
        [Fact]
        public void SnapToGridPutsTheDraggedBoardOnTheGrid()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width / 2f, Screen.height / 3f));
            OpenTool(program, "Interact", "Snap To Grid");
            Assert.True(ScreenReader.Click("Snap To Grid"));
            Drag(OnSurface(board), new Vector2(13, 0));
            var center = board.GetComponent<ObjectCenterPointHandler>();
            Assert.True(program.RunUntil(() => Vector3.Distance(JournalPosition(program, Id(board)), board.transform.position) < 0.001f), program.Screen);
            var snapped = center.RootToSnap(board.transform.position);
            Assert.Equal(Mathf.Round(snapped.x), snapped.x, 3);
            program.Quit();
        }

        /// <summary>Where the visible gizmo handle of that kind along the axis is on screen.</summary>
        private static Vector2 Handle(Start.RunningProgram program, string kind, Vector3 axis)
        {
            GizmoComponentGrabber[] handles = null;
            // The gizmo shows its handles once the selection (or the tool's option) reaches it.
            Assert.True(program.RunUntil(() => (handles = Object.FindObjectsOfType<GizmoComponentGrabber>().Where(g => g.name.StartsWith(kind) && Mathf.Abs(Vector3.Dot(g.transform.forward, axis)) > 0.99f).ToArray()).Length == 1, 5), program.Screen);
            var handle = handles[0];
            var collider = handle.GetComponent<Collider>();
            if (collider is MeshCollider ring)
            {
                // The middle of the ring's band three quarters along it, away from where the rings cross
                // (its vertices go inner, outer, angle by angle).
                var v = ring.sharedMesh.vertices;
                var at = v.Length / 4 * 3 / 2 * 2;
                return Camera.main.WorldToScreenPoint(handle.transform.TransformPoint((v[at] + v[at + 1]) / 2));
            }
            return Camera.main.WorldToScreenPoint(collider.bounds.center);
        }

        private static Velletra.Comm.Comm.LiveTypes.TransformSetSRT Srt(Start.RunningProgram program, GameObject board) =>
            Posted(program, op => op.PropertyUpdate?.Property == Id(board).Push("transform").ToString()).PropertyUpdate.Assignment.Transform.Generator.Srt;
    }
}
