using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityHost;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Example;
using Velletra.Tests.Start;
using Xunit;
using static Velletra.Tests.EditJobs.EditRoom;

namespace Velletra.Tests.EditJobs
{
    /// <summary>The objects list.</summary>
    [Collection("UnityEngine")]
    public class ObjectsListTests
    {
        /// <summary>
        /// Space Options' Objects List opens beside the room and names each object in it, one placed
        /// while it is open too; a row's Hide hides that object only (its vis reaches the journal) and
        /// its Show shows it again; the search narrows the rows; the list's own Close closes it, and
        /// the entry opens and closes it again.
        /// </summary>
        [Fact]
        public void TheListHidesAndShowsOneObject()
        {
            using var program = Join();
            var first = PlaceBoard(program, new Vector2(Screen.width * 0.3f, Screen.height / 3f));
            Assert.True(ScreenReader.Click("Space Options"), program.Screen);
            ClickShown(program, "Objects List");
            Assert.True(program.RunUntil(() => program.Screen.Split('\n').Count(l => l.Contains("[button Whiteboard ")) == 1, 5), program.Screen);
            // The list stays open beside the room (no popup over it): a board placed meanwhile joins it.
            var boards = new[] { first, PlaceBoard(program, new Vector2(Screen.width * 0.7f, Screen.height / 3f)) };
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
            // Its own Close closes it; the entry then opens it with one press, and closes it with the next.
            Assert.True(ScreenReader.Click("Close"), program.Screen);
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[input Search]")), program.Screen);
            foreach (var open in new[] { true, false })
            {
                Assert.True(ScreenReader.Click("Space Options"), program.Screen);
                ClickShown(program, "Objects List");
                Assert.True(program.RunUntil(() => program.Screen.Contains("[input Search]") == open), program.Screen);
            }
            program.Quit();
        }

        /// <summary>
        /// With more objects than the list's frame holds (14 images dropped on the window at once with
        /// the example's drop command; the frame holds 11 rows), a row below the frame is not in the
        /// screen text, and a press where it lies reaches the room, not the row: its object is not
        /// selected. With the mouse at the list's centre, the wheel brings the last row into the frame
        /// (and the screen text) in a few notches, and the room's camera stays put.
        /// </summary>
        [Fact]
        public void RowsBeyondTheFrameTakeNoPressAndTheWheelBringsThemIn()
        {
            using var program = Join();
            var dir = Directory.CreateTempSubdirectory("velletra-drop").FullName;
            var files = Enumerable.Range(1, 14).Select(i => Path.Combine(dir, $"tile{i:00}.png")).ToList();
            files.ForEach(f => File.WriteAllBytes(f, LibraryJobs.LibraryJobTests.Red));
            HostInput.SetMousePosition(new Vector2(Screen.width * 0.2f, Screen.height / 3f));
            Player.Frame();
            Assert.StartsWith("dropped", Program.Execute("drop " + string.Join(' ', files)));
            Assert.True(program.RunUntil(() => Journal(program).Select(OpLive.FromOp).OfType<OpCreateObjectLive>().Count(op => op.ObjectType is ContentTypeId) == 14, 60), program.Screen);
            // The room holds all 14 before the list opens: its window takes in objects that arrive
            // while it is open only as it is scrolled to its end.
            var created = Journal(program).Select(OpLive.FromOp).OfType<OpCreateObjectLive>().Where(op => op.ObjectType is ContentTypeId).ToList();
            Assert.True(program.RunUntil(() => created.All(op => Singletons.SessionObjectTracker().FindGameObjectWithId(op.ObjectContextPath) != null), 30), program.Screen);
            Assert.True(ScreenReader.Click("Space Options"), program.Screen);
            ClickShown(program, "Objects List");
            Assert.True(program.RunUntilShown("[button tile01]", 10), program.Screen);

            var scroll = UnityEngine.Object.FindObjectOfType<Velletra.UI.Content.ObjectsListMenuBindings>().GetComponentInChildren<UnityEngine.UI.ScrollRect>();
            var list = (RectTransform)scroll.transform;
            // A row's Name button, by the object's name.
            RectTransform Row(string name) => (RectTransform)scroll.content.GetComponentsInChildren<TMPro.TMP_Text>().Single(t => t.text == name).transform.parent;
            // Once the rows are laid out, the last lies below the frame, on the screen, and the screen
            // text leaves it out: a press there reaches the room, not the row.
            Assert.True(program.RunUntil(() => scroll.content.GetComponentsInChildren<TMPro.TMP_Text>().Any(t => t.text == "tile14") && RunningProgram.Corners(Row("tile14"))[1].y < RunningProgram.Corners(list)[0].y, 10), program.Screen);
            Assert.DoesNotContain("[button tile14]", program.Screen);
            Assert.True(RunningProgram.Centre(Row("tile14")).y > 0, program.Screen);
            Click(0, RunningProgram.Centre(Row("tile14")));
            Assert.Null(Singletons.DesktopScenePointerContext().Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Value);

            HostInput.SetMousePosition(RunningProgram.Centre(list));
            Player.Frame();
            var camera = Camera.main.transform.position;
            Assert.True(program.ScrollDownInto(list, () => Row("tile14")), program.Screen);
            Assert.True(program.RunUntilShown("[button tile14]", 5), program.Screen);
            Assert.Equal(camera, Camera.main.transform.position);
            program.Quit();
        }

        /// <summary>Where the customer's policy for the objects list forbids it, Space Options' Objects List shows no list.</summary>
        [Fact]
        public void TheListStaysHiddenWhereThePolicyForbidsIt()
        {
            using var program = new RunningProgram();
            program.Data.policies.Single(p => p.action == "space:objectsList").enabled = false;
            program.LogIn();
            program.JoinSpace();
            program.CloseControls();
            Assert.True(ScreenReader.Click("Space Options"), program.Screen);
            ClickShown(program, "Objects List");
            Assert.True(program.RunUntil(() => !program.Screen.Contains("[button Space Properties]")), program.Screen);
            // The entry took the press (Space Options marks it on), yet no list shows.
            Assert.True(ScreenReader.Click("Space Options"), program.Screen);
            Assert.True(program.RunUntil(() => Regex.IsMatch(program.Screen, @"\[button Objects List\]\s+\(on\)")), program.Screen);
            Assert.DoesNotContain("[input Search]", program.Screen);
            program.Quit();
        }
    }
}
