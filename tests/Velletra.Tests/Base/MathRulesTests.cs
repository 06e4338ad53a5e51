/*
 * Pins down math and text rules of the Base library with fixed inputs and expected outputs. It
 * covers ray hits on a box, rotation order and matrix inverse, point lookup in a 2D BSP of
 * triangles, and parsing of web colours, versions and finite floats. Each test builds its own
 * values and shares no state with the others.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Xunit;

namespace Velletra.Tests.Base
{
    public class MathRulesTests
    {
        [Fact]
        public void RayFromInsideABoxHitsItsExitAndMissesWhenTheBoxIsBehind()
        {
            // A box centred on the origin with radius one per axis spans -1 to 1, so a ray from
            // the centre along -z leaves it at distance 1, at (0,0,-1).
            var box = AxisAlignedBoundingBox.FromCenterAndRadius(Float3.Origin, Float3.Ones);
            float dist = 0;
            Float3 hit = default;

            Assert.True(box.CalcRayIntersection(new Ray(Float3.Origin, new Float3(0, 0, -1)), ref dist, ref hit));
            Assert.Equal(1f, dist, 5);
            Assert.Equal(new Float3(0, 0, -1), hit);

            // From x=-5 along +x, the ray enters the box at x=-1, which is 4 units away. From x=+5
            // the box lies behind the ray, so there is no hit.
            Assert.True(box.CalcRayIntersection(new Ray(new Float3(-5, 0, 0), Float3.XAxis), ref dist, ref hit));
            Assert.Equal(4f, dist, 5);
            Assert.False(box.CalcRayIntersection(new Ray(new Float3(5, 0, 0), Float3.XAxis), ref dist, ref hit));
        }

        [Fact]
        public void YxzRotationForwardFollowsYawThenPitch()
        {
            // Yaw 90 degrees turns forward (+z) to +x; pitch 90 degrees turns it down.
            var yaw = Matrix34.Rotation(RotationOrderEnum.YXZ, 0, Angle.DegreesToRadians(90), 0).c;
            // Column c is the rotated forward (z) axis.
            Assert.True(Helpers.Matches(yaw, Float3.XAxis));
            var pitch = Matrix34.Rotation(RotationOrderEnum.YXZ, Angle.DegreesToRadians(90), 0, 0).c;
            Assert.True(Helpers.Matches(pitch, new Float3(0, -1, 0)));

            // Arbitrary angles plus a translation; transforming a point and then applying the
            // inverse must give it back within 1e-4.
            var m = Matrix34.Rotation(RotationOrderEnum.YXZ, 0.3f, 1.1f, -0.4f) * Matrix34.Translation(new Float3(1, 2, 3));
            var p = new Float3(0.5f, -2, 7);
            Assert.True(Helpers.Matches(m.Inverse().TransformPoint(m.TransformPoint(p)), p, 1e-4f));
        }

        [Fact]
        public void Bsp2DFindsTheTriangleHoldingAPoint()
        {
            var map = new BSP2D<Triangle2D, int>();
            var cells = new List<Pair<Triangle2D, int>>();
            for (int x = 0; x < 20; x++)
            for (int y = 0; y < 20; y++)
            {
                var a = new Float2(x, y);
                // Each unit square of a 20 by 20 grid is cut along its diagonal into a lower-right
                // triangle with id x*100+y*2 and an upper-left triangle with that id plus 1. For
                // example, square (7,3) gives ids 706 and 707.
                cells.Add(new Pair<Triangle2D, int>(new Triangle2D(a, a + Float2.XAxis, a + Float2.Ones), x * 100 + y * 2));
                cells.Add(new Pair<Triangle2D, int>(new Triangle2D(a, a + Float2.Ones, a + Float2.YAxis), x * 100 + y * 2 + 1));
            }
            // The shuffled insertion order checks that lookups do not depend on the order the
            // cells went in.
            foreach (var c in cells.Shuffle())
                map.Insert(c.A, c.B);

            // The point (7.8,3.2) sits at local (0.8,0.2) in square (7,3), below the diagonal, so
            // it falls in triangle 706.
            Assert.True(map.Sample(new Float2(7.8f, 3.2f), out var tri, out var id));
            Assert.Equal(7 * 100 + 3 * 2, id);
            // The point (12.1,19.9) sits at local (0.1,0.9), above the diagonal, so it falls in
            // triangle 1200+38+1=1239.
            Assert.True(map.Sample(new Float2(12.1f, 19.9f), out _, out id));
            Assert.Equal(12 * 100 + 19 * 2 + 1, id);
            // The point x=-0.5 lies left of the grid, so no triangle holds it.
            Assert.False(map.Sample(new Float2(-0.5f, 3f), out _, out _));

            // tri is the triangle from the first lookup; the barycentric weights of a point inside
            // it sum to 1.
            var w = tri.ToBarycentricCoordinates(new Float2(7.8f, 3.2f));
            Assert.Equal(1f, w.x + w.y + w.z, 5);
        }

        [Fact]
        public void TextRulesParseWebColoursAndVersions()
        {
            // Six hex digits give three channels with alpha 0xff; four digits without '#' give one
            // digit per channel, doubled (1234 gives 11,22,33,44); five digits give null.
            Assert.Equal(new Color4(0xff, 0x80, 0x00, 0xff), Color4.ParseWebColor("#ff8000"));
            Assert.Equal(new Color4(0x11, 0x22, 0x33, 0x44), Color4.TryParseWebColor("1234"));
            Assert.Null(Color4.TryParseWebColor("#12345"));
            // Parsing upper-case hex and writing it back yields lower-case "#ff8000".
            Assert.Equal("#ff8000", Color4.ParseWebColor("#FF8000").ToColor4F().ToWebColor());

            // The "-beta" suffix is dropped before the numbers are read.
            Assert.Equal(new Version(2025, 1, 22), "2025.1.22-beta".ParseVersion());
            Assert.False(Parse.TryParseVersion("not.a.version", out _));
            // The value 1e40 is beyond float range, so the finite parse gives null instead of
            // infinity.
            Assert.Null("1e40".ParseSingleFinite());
            // Adding 360 to get 350 means the call returns -10: stepping 20 degrees from 10 toward
            // 340 takes the short way, across 0.
            Assert.Equal(350f, Interp.MovetoDegreesClosest(10, 340, 20) + 360, 3);
        }
    }
}
