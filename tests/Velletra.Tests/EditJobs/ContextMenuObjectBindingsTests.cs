using UnityEngine;
using UnityHost;
using Velletra.Example;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>The object context menu's entries as the object's state sets them.</summary>
    [Collection("UnityEngine")]
    public class ContextMenuObjectBindingsTests
    {
        /// <summary>A board locked through its properties keeps its context menu (its drawings can still be cleared), but no longer offers Edit Name.</summary>
        [Fact]
        public void ALockedBoardOffersNoEditName()
        {
            using var program = Join();
            var board = PlaceBoard(program, new Vector2(Screen.width / 2f, Screen.height / 3f));
            ContextMenu(program, OnSurface(board), "Edit Name");
            Assert.True(ScreenReader.Click("Edit Properties"));
            Assert.True(program.RunUntilShown("Locked", 5), program.Screen);
            // The Locked row's toggle is the panel's first On.
            Assert.True(ScreenReader.Click("On"));
            Posted(program, op => op.PropertyUpdate?.Property == Id(board).Push("lockedState").ToString() && op.PropertyUpdate.Assignment.Boolean.Generator.Constant);
            Assert.True(ScreenReader.Click("Hide"));
            Assert.True(program.RunUntil(() => !program.Screen.Contains("Locked"), 5), program.Screen);
            ContextMenu(program, OnSurface(board), "Clear Drawings");
            Assert.DoesNotContain("[button Edit Name]", program.Screen);
            program.Quit();
        }
    }
}
