using System.Linq;
using UnityEngine;
using Velletra.Example;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>Job 32: the objects list.</summary>
    [Collection("UnityEngine")]
    public class ObjectsListTests
    {
        /// <summary>
        /// Space Options' Objects List names each object in the room; a row's Hide hides that object
        /// only (its vis reaches the journal) and its Show shows it again; the search narrows the rows.
        /// </summary>
        [Fact]
        public void TheListHidesAndShowsOneObject()
        {
            using var program = Join();
            var boards = new[] { PlaceBoard(program, new Vector2(Screen.width * 0.3f, Screen.height / 3f)), PlaceBoard(program, new Vector2(Screen.width * 0.7f, Screen.height / 3f)) };
            Assert.True(ScreenReader.Click("Space Options"), program.Screen);
            ClickShown(program, "Objects List");
            Assert.True(program.RunUntil(() => program.Screen.Split('\n').Count(l => l.Contains("[button Whiteboard ")) == 2, 5), program.Screen);

            Assert.True(ScreenReader.Click("Hide"));
            Assert.True(program.RunUntil(() => boards.Count(b => !b.activeInHierarchy) == 1), program.Screen);
            var hidden = boards.Single(b => !b.activeInHierarchy);
            Assert.False(Posted(program, op => op.PropertyUpdate?.Property == Id(hidden).Push("vis").ToString()).PropertyUpdate.Assignment.Boolean.Generator.Constant);
            Assert.True(program.RunUntilShown("[button Show]", 5), program.Screen);
            Assert.True(ScreenReader.Click("Show"));
            Assert.True(program.RunUntil(() => hidden.activeInHierarchy), program.Screen);
            Posted(program, op => op.PropertyUpdate?.Property == Id(hidden).Push("vis").ToString() && op.PropertyUpdate.Assignment.Boolean.Generator.Constant);

            var name = program.Screen.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith("[button Whiteboard "));
            Assert.True(ScreenReader.Type("Search Objects", name.Substring(8, name.Length - 9)));
            Assert.True(program.RunUntil(() => program.Screen.Split('\n').Count(l => l.Contains("[button Whiteboard ")) == 1), program.Screen);
            Assert.Contains(name, program.Screen);
            program.Quit();
        }
    }
}
