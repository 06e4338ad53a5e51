using System.Linq;
using UnityEngine;
using UnityHost;
using Velletra.Example;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>Escape on the keyboard steps back one level: open menus and dialogs with the selection first, then the mode.</summary>
    [Collection("UnityEngine")]
    public class EscapeTests
    {
        /// <summary>
        /// With the board's context menu open, Escape closes it and the selection panel and clears the
        /// selection; while the board's copy is being placed, Escape first closes the selection panel,
        /// then ends the placing where the copy is.
        /// </summary>
        [Fact]
        public void EscapeClosesTheMenuAndSelectionThenEndsPlacingACopy()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width / 2f, Screen.height / 3f));
            var pointer = Singletons.DesktopScenePointerContext();
            ContextMenu(program, OnSurface(board), "Duplicate");
            Assert.Contains("[button Deselect]", program.Screen);
            Escape();
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Duplicate]") && !program.Screen.Contains("[button Deselect]")), program.Screen);
            Assert.Null(pointer.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Value);
            Assert.IsType<ExplorerMode>(pointer.Get<ModeController>().CurrentMode);

            ContextMenu(program, OnSurface(board), "Duplicate");
            Assert.True(ScreenReader.Click("Duplicate"));
            Assert.True(program.RunUntil(() => Boards().Length == 2 && pointer.Get<ModeController>().CurrentMode is MovementMode && program.Screen.Contains("[button Deselect]")), program.Screen);
            var copy = Boards().Single(b => b != board);
            Escape();
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Deselect]")), program.Screen);
            Assert.IsType<MovementMode>(pointer.Get<ModeController>().CurrentMode);
            HostInput.SetMousePosition(OnSurface(board, new Vector2(-300, 0)));
            Player.Frame();
            Escape();
            Assert.True(program.RunUntil(() => pointer.Get<ModeController>().CurrentMode is ExplorerMode), program.Screen);
            var placed = copy.transform.position;
            Assert.True(program.RunUntil(() => Vector3.Distance(JournalPosition(program, Id(copy)), placed) < 0.001f), program.Screen);
            HostInput.SetMousePosition(OnSurface(board, new Vector2(300, 0)));
            Player.Frame();
            Player.Frame();
            Assert.Equal(placed, copy.transform.position);
            program.Quit();
        }

        private static void Escape()
        {
            HostInput.SetKey(KeyCode.Escape, true);
            Player.Frame();
            HostInput.SetKey(KeyCode.Escape, false);
            Player.Frame();
        }
    }
}
