/*
 * Runs the Measure tool in a joined space. Points are clicked on screen, the expected distance is
 * computed separately by raycasting the same screen points, and the distance parsed from the
 * screen text is compared against it within a tolerance. The second test checks the "Relative to"
 * label that appears when both points fall on one object and goes away once a new point lands on
 * another.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Velletra.Example;
using Velletra.Tests.PropertyJobs;
using Xunit;

namespace Velletra.Tests.MeasureJobs
{
    /// <summary>Measuring with the Tools menu's Measure tool: two points on a board, the distance in the units chosen.</summary>
    [Collection("UnityEngine")]
    public class MeasureJobTests
    {
        [Fact]
        public void TwoPointsOnABoardGiveTheirDistanceInTheChosenUnits()
        {
            using var program = Editing.Join();
            var board = Editing.PlaceWhiteboard(program);
            Assert.True(ScreenReader.Click("Measure"));
            // Measure has to be clicked twice, each click succeeding, before the unit selector
            // showing Meters appears.
            Assert.True(ScreenReader.Click("Measure"));
            Assert.True(program.RunUntilShown("[button Meters]"), program.Screen);
            var centre = Editing.OnScreen(board);
            // The two points lie 40 pixels left and right of the board's centre, 80 pixels apart,
            // so both fall on the board.
            var points = new[] { centre - new Vector2(40, 0), centre + new Vector2(40, 0) };
            foreach (var p in points)
                Editing.Click(p);
            // Raycasting the same screen points gives the world positions the tool should hit, so
            // metres is an expected value found without the tool.
            Physics.Raycast(Camera.main.ScreenPointToRay(points[0]), out var a);
            Physics.Raycast(Camera.main.ScreenPointToRay(points[1]), out var b);
            var metres = Vector3.Distance(a.point, b.point);
            // The 0.002 m tolerance allows for the three decimals the screen shows.
            Assert.True(program.RunUntil(() => Distance(program, " m") is float d && Mathf.Abs(d - metres) < 0.002f), program.Screen);
            // The line between the points spans them.
            Assert.Contains(Object.FindObjectsOfType<MeshRenderer>(), r => r.name.StartsWith("MeasuringLine") && Mathf.Abs(r.transform.localScale.z - metres) < 0.002f);

            Editing.Choose(program, "Meters", "Centimeters");
            // In centimetres the tolerance scales with the value to 0.2; a raycast distance of
            // 0.4567 m is expected near 45.670 cm.
            Assert.True(program.RunUntil(() => Distance(program, " cm") is float d && Mathf.Abs(d - metres * 100) < 0.2f), program.Screen);
            Assert.True(ScreenReader.Click("Clear Points"));
            // After Clear Points no centimetre value is left on screen, so Distance returns null.
            Assert.True(program.RunUntil(() => Distance(program, " cm") == null), program.Screen);
            program.Quit();
        }

        /// <summary>Two points on a model measure relative to it; a third click, on a board, starts a new measurement that is not.</summary>
        [Fact]
        public void ANewMeasurementOnAnotherObjectDropsTheFirstObjectsFrame()
        {
            using var program = Editing.Join();
            var cube = MaterialJobs.Model.DropCube(program, new Vector2(Screen.width * 0.3f, Screen.height * 0.25f));
            var board = Editing.PlaceWhiteboard(program);
            Assert.True(ScreenReader.Click("Measure"));
            Assert.True(ScreenReader.Click("Measure"));
            Assert.True(program.RunUntilShown("[button Meters]"), program.Screen);
            var onCube = Editing.OnScreen(cube);
            Editing.Click(onCube);
            // The second point is 4 pixels from the first, so both points land on the cube.
            Editing.Click(onCube - new Vector2(0, 4));
            Physics.Raycast(Camera.main.ScreenPointToRay(onCube), out var hit);
            // The expected label names the object whose collider the first point's ray hits.
            var relative = "Relative to " + hit.collider.gameObject.name;
            Assert.True(program.RunUntilShown(relative), program.Screen);
            Editing.Click(Editing.OnScreen(board));
            // Clicking the board starts a new measurement, so the label must leave the screen.
            Assert.True(program.RunUntil(() => !program.Screen.Contains(relative)), program.Screen);
            program.Quit();
        }

        /// <summary>The first distance the screen shows in the unit, e.g. "0.123 m".</summary>
        private static float? Distance(Velletra.Tests.Start.RunningProgram program, string unit)
        {
            // Matches a number with exactly three decimals, followed by the unit and a line end;
            // from a line "0.123 m" it returns 0.123. Parsing uses the invariant culture so the
            // dot is always read as the decimal point, and no match gives null.
            var m = Regex.Match(program.Screen, @"(\d+\.\d{3})" + Regex.Escape(unit) + @"\r?\n");
            return m.Success ? float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) : (float?)null;
        }
    }
}
