/*
 * Joins a room and places a whiteboard. It removes and restores the board first with the Undo and
 * Redo buttons, then with the keyboard shortcuts, watching the board's GameObject through the
 * session tracker and the journal's removal ops.
 */
using System.Linq;
using UnityEngine;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Tests.PropertyJobs;
using Xunit;

namespace Velletra.Tests.LiveRoomJobs
{
    /// <summary>Undo and redo of an edit in the room, with the room's buttons and with Ctrl+Z / Ctrl+Y.</summary>
    [Collection("UnityEngine")]
    public class UndoRedoJobTests
    {
        [Fact]
        public void UndoAndRedoTakeThePlacedBoardAwayAndBringItBack()
        {
            using var program = Editing.Join();
            // Redo starts disabled because nothing has been undone yet.
            Assert.Contains("[button Redo (disabled)]", program.Screen);
            // The board is tracked by its root object's id, which the later checks expect to stay
            // the same across undo and redo.
            var id = Singletons.SessionObjectTracker().FindIdWithGameObject(Editing.PlaceWhiteboard(program).GetComponentInParent<RootObjectIdentifier>().gameObject);
            bool placed() => Singletons.SessionObjectTracker().FindGameObjectWithId(id) != null;

            Assert.True(program.RunUntilShown("[button Undo]"), program.Screen);
            Assert.True(ScreenReader.Click("Undo"));
            Assert.True(program.RunUntil(() => !placed()), program.Screen);
            Assert.True(Editing.Posted<OpRemoveOpsLive>(program, op => op.RemovalType == OpRemoveOpsLive.RemovalTypes.Undo));
            Assert.True(program.RunUntilShown("[button Redo]"), program.Screen);
            Assert.True(ScreenReader.Click("Redo"));
            Assert.True(program.RunUntil(placed), program.Screen);
            // With nothing left to redo, Redo is off.
            Assert.True(program.RunUntilShown("[button Redo (disabled)]"), program.Screen);

            Editing.Shortcut(KeyCode.Z);
            Assert.True(program.RunUntil(() => !placed()), program.Screen);
            Editing.Shortcut(KeyCode.Y);
            Assert.True(program.RunUntil(placed), program.Screen);
            // There are two Redo removals in all: one from the button and one from Ctrl+Y.
            Assert.Equal(2, Editing.Journal(program).OfType<OpRemoveOpsLive>().Count(op => op.RemovalType == OpRemoveOpsLive.RemovalTypes.Redo));
            program.Quit();
        }
    }
}
