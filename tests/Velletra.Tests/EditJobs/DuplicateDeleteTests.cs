using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Example;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>Duplicate an object and place the copy; delete with its confirmation.</summary>
    [Collection("UnityEngine")]
    public class DuplicateDeleteTests
    {
        /// <summary>The context menu's Duplicate copies the board under a new id; the copy follows the mouse and its landing place is committed.</summary>
        [Fact]
        public void TheDuplicateFollowsTheMouseAndLandsWhereClicked()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width / 2f, Screen.height / 3f));
            ContextMenu(program, OnSurface(board), "Duplicate");
            Assert.True(ScreenReader.Click("Duplicate"));
            Assert.True(program.RunUntil(() => Boards().Length == 2 && Singletons.DesktopScenePointerContext().Get<ModeController>().CurrentMode is MovementMode), program.Screen);
            var copy = Boards().Single(b => b != board);
            for (var i = 1; i <= 10; i++)
            {
                HostInput.SetMousePosition(OnSurface(board, new Vector2(-40 * i, 0)));
                Player.Frame();
            }
            Click(0, OnSurface(board, new Vector2(-400, 0)));
            Assert.True(program.RunUntil(() => Vector3.Distance(JournalPosition(program, Id(copy)), copy.transform.position) < 0.001f), program.Screen);
            Assert.True(copy.transform.position.x < board.transform.position.x - 2, copy.transform.position.ToString());
            Assert.Contains(Journal(program), op => op.CreateObject?.ObjectContextPath == Id(copy).ToString() && op.CreateObject.ObjectType.Whiteboard != null);
            Assert.Equal(JournalPosition(program, Id(board)), board.transform.position);
            program.Quit();
        }

        /// <summary>Delete (context menu, or the Tools menu's Delete Collectible for the selection) asks first: No keeps the board, Yes removes its creation from the journal and the room; the other board stays; Undo brings the board back.</summary>
        [Fact]
        public void DeleteAsksAndRemovesOnlyOnYes()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width * 0.3f, Screen.height / 3f));
            var other = PlaceBoard(program, new Vector2(Screen.width * 0.7f, Screen.height / 3f));
            var id = Id(board);
            ContextMenu(program, OnSurface(board), "Delete");
            Assert.True(ScreenReader.Click("Delete"));
            Assert.True(program.RunUntilShown("Remove \"Whiteboard", 5), program.Screen);
            Assert.True(ScreenReader.Click("No"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Remove \"")), program.Screen);

            // The Tools menu's Delete Collectible deletes the selected board the same way.
            Click(0, OnSurface(board));
            Assert.True(program.RunUntilShown("[button Delete Collectible]", 5), program.Screen);
            Assert.True(ScreenReader.Click("Delete Collectible"));
            Assert.True(program.RunUntilShown("Remove \"Whiteboard", 5), program.Screen);
            Assert.True(ScreenReader.Click("Yes"));
            Posted(program, op => op.RemoveOps?.OpsToRemove.Count == 1);
            Assert.True(program.RunUntil(() => board == null), program.Screen);
            // No removed nothing: the removal Yes posted is the journal's only one.
            Assert.Single(Journal(program), op => op.RemoveOps != null);
            Assert.Same(other, Assert.Single(Boards()));

            // Undo brings the board back.
            Assert.True(ScreenReader.Click("Undo"), program.Screen);
            Assert.True(program.RunUntil(() => Singletons.SessionObjectTracker().FindGameObjectWithId(id) != null && Boards().Length == 2), program.Screen);
            program.Quit();
        }
    }
}
