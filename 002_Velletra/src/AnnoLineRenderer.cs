/*
 * Builds a flat strip mesh of constant width along a polyline of 2D points, all placed at one z.
 * The first point far enough from points[0] sets the opening cross-section. Each later corner
 * either continues straight, or adds a clipped inner vertex and an outer bevel triangle. A closing
 * quad ends the strip. Vertices and indices collect in two static lists reused by every call, so
 * calls must not overlap.
 */
using Velletra.Base.Math;
using UnityEngine;
using Velletra.EngineConnector;
using Helpers = Velletra.Base.Math.Helpers;

/// <summary> Renders an series of points as a mesh line with consistent width, in 2d or 3d space </summary>
public static class AnnoLineRenderer 
{
    private static UnityEngine.Vector3 toVec3(Float2 float2, float zPos) => new (float2.x, float2.y, zPos);

    // persistant lists, just for GC reasons
    static System.Collections.Generic.List<Vector3> Verts = new ();
    static System.Collections.Generic.List<int> Triangles = new ();

    /// <summary>
    /// Serves two tests: skipping points that nearly coincide with the previous one, and treating a
    /// corner as straight when the dot product is near zero.
    /// </summary>
    const float Epsilon = 0.000001f; 
    /// <summary>
    /// Also the width-to-offset scale for each side: width 2048 puts each edge 1 unit from the
    /// centreline, making the strip 2 units wide.
    /// </summary>
    const float HalfWidthAdjust = 1.0f / 2048.0f; // slightly adjust wide angles so we dont see tiny holes in the mesh

    /// <summary>
    /// Fewer than two points, or all points within Epsilon of the first, yield an empty unnamed
    /// mesh.
    /// </summary>
    public static Mesh BuildLineMesh (System.Collections.Generic.List<Float2> points, float width, float zPos)
    {
        var mesh = new Mesh();
        mesh.name = "newLineMesh +(" + points.Count + ")";
        Verts.Clear();
        Triangles.Clear();

        if (points.Count < 2)
        {
            return new Mesh();
        }

        Float2 startPt, endPt;   // previous, current
        Float2 dir, normal;  // direction, relative normal
        Float2 p1, p2;
        Float2 normalRelative2;

        startPt = points[0];
        endPt = points[0];
        dir = Float2.Origin;
        normal = Float2.Origin;
        normalRelative2 = Float2.Origin;
        p1 = Float2.Origin;
        p2 = Float2.Origin;

        // do the first vert
        var i = 1;
        // Advances i to the first point far enough from points[0]; startPt stays at points[0], so
        // dir spans any skipped duplicates.
        for(; i < points.Count; i++)
        {
            endPt = points[i];
            dir = Float2.FromTo(startPt, endPt);

            if (dir.Magnitude() < Epsilon)
                continue;

            normal = dir.Rotate90().Normalize() * (width * HalfWidthAdjust);
            normalRelative2 = normal.Rotate180();

            p1 = startPt + normal;
            p2 = startPt + normalRelative2;
            break;
        }
        
        if (i == points.Count)
            return new Mesh();
        
        
        Verts.Add(toVec3(p1, zPos));
        int p1Id = Verts.Count-1;
        Verts.Add(toVec3(p2, zPos));
        int p2Id = Verts.Count-1;

        
        // Each pass handles the corner at endPt between dir and nextDir; i stops one short because
        // points[i + 1] is read.
        for(; i < points.Count-1; i++)
        {
            var nextPt = points[i + 1];
            var nextDir = Float2.FromTo(endPt, nextPt);

            // endPt is not advanced on a skip, so the following point is measured from the same
            // corner and duplicates collapse.
            if (nextDir.Magnitude() < Epsilon)
                continue;

            var nextNormal = nextDir.Rotate90().Normalize() * (width * HalfWidthAdjust);
            var nextNormalRight = nextNormal.Rotate180();

            var nextPt1 = endPt + nextNormal;
            var nextPt2 = endPt + nextNormalRight;

            // The sign says which side the path turns toward; neither vector is unit length, so
            // the near-zero tolerance scales with width and segment length.
            var dot = Float2.Dot(normal, nextDir);

            // we went backwards (or reverse) and made this very confusing

            if (Helpers.Matches(dot, 0f, Epsilon))
            {
                // Straight continuation or exact reversal: no corner geometry, only a new
                // cross-section at the next segment's start, joined to the previous pair by one
                // quad.
                var tP1 = nextPt1;
                var tP2 = nextPt2;

                Verts.Add(toVec3(tP1, zPos));
                int t1Id = Verts.Count-1;
                Verts.Add(toVec3(tP2, zPos));
                int t2Id = Verts.Count-1;

                Triangles.Add(p1Id);
                Triangles.Add(t1Id);
                Triangles.Add(p2Id);
                    
                Triangles.Add(p2Id);
                Triangles.Add(t1Id);
                Triangles.Add(t2Id);

                p1Id = t1Id;
                p2Id = t2Id;
            }
            else if (dot > 0) // CCW
            {
                  // Inner corner on the p1 side, where the current and next p1-side edge lines
                  // cross.
                  var interCep = LineSegment2D.CalculateLineIntersection(p1, dir.Normalize(), nextPt1, nextDir.Normalize());
                  float dist = Float2.Dot(Float2.FromTo(p1, interCep), dir.Normalize());
                  // The corner and the next point are projected onto dir from p1. The miter
                  // distance is clamped to that span widened by one half-width each way, so sharp
                  // turns or short segments cannot throw the inner vertex far away.
                  var distEnd = Float2.Dot(Float2.FromTo(p1, nextPt), dir.Normalize());
                  var distStart = Float2.Dot(Float2.FromTo(p1, endPt), dir.Normalize());

                  var clampedInterCep = dist;
                  if (distEnd < distStart)
                      clampedInterCep = Helpers.Clamp(dist, distEnd - width * HalfWidthAdjust, distStart + width * HalfWidthAdjust);
                  else
                      clampedInterCep = Helpers.Clamp(dist, distStart - width * HalfWidthAdjust, distEnd + width * HalfWidthAdjust);

                  interCep = p1 + dir.Normalize() * clampedInterCep; // xfer to world space

                  // tP2 is the outer edge at the current segment's end and tP3 the outer edge at
                  // the next one's start; triangle t3, t2, t1 fills the wedge between them.
                  var tP1 = interCep;
                  var tP2 = endPt + normalRelative2;    // its a right angle so we know its the next point 
                var tP3 = nextPt2;


                  Verts.Add(toVec3(tP1, zPos));
                  int t1Id = Verts.Count-1;
                  Verts.Add(toVec3(tP2, zPos));
                  int t2Id = Verts.Count-1;
                  Verts.Add(toVec3(tP3, zPos));
                  int t3Id = Verts.Count-1;

                  Triangles.Add(p1Id);	// bottom right triangle
                  Triangles.Add(t1Id);
                  Triangles.Add(p2Id);

                  Triangles.Add(p2Id);
                  Triangles.Add(t1Id);
                  Triangles.Add(t2Id);

                  Triangles.Add(t3Id);	// bottom left triangle
                  Triangles.Add(t2Id);
                  Triangles.Add(t1Id);

                  p1Id = t1Id;
                  p2Id = t3Id;
            }
            else if (dot < 0)       // CW
            {
                // Mirror of the previous branch: the inner corner is on the p2 side and the bevel
                // on the normal side, with ids chosen so p1Id stays on the normal side.
                var interCep = LineSegment2D.CalculateLineIntersection(p2, dir.Normalize(), nextPt2, nextDir.Normalize());
                float dist = Float2.Dot(Float2.FromTo(p2, interCep), dir.Normalize());
                var distEnd = Float2.Dot(Float2.FromTo(p2, nextPt), dir.Normalize());
                var distStart = Float2.Dot(Float2.FromTo(p2, endPt), dir.Normalize());

                var clampedInterCep = dist;
                if (distEnd < distStart)
                  clampedInterCep = Helpers.Clamp(dist,  distEnd - width * HalfWidthAdjust, distStart + width * HalfWidthAdjust);
                else
                  clampedInterCep = Helpers.Clamp(dist,  distStart - width * HalfWidthAdjust, distEnd + width * HalfWidthAdjust);

                interCep = p2 + dir.Normalize() * clampedInterCep; // xfer to world space

                var tP1 = interCep;
                var tP2 = endPt + normal;    // its a right angle so we know its the next point 
                var tP3 = nextPt1;


                Verts.Add(toVec3(tP1, zPos));
                int t1Id = Verts.Count-1;
                Verts.Add(toVec3(tP2, zPos));
                int t2Id = Verts.Count-1;
                Verts.Add(toVec3(tP3, zPos));
                int t3Id = Verts.Count-1;

                Triangles.Add(p1Id);	// bottom right triangle
                Triangles.Add(t2Id);
                Triangles.Add(p2Id);

                Triangles.Add(p2Id);
                Triangles.Add(t2Id);
                Triangles.Add(t1Id);

                Triangles.Add(t2Id);	// bottom left triangle
                Triangles.Add(t3Id);
                Triangles.Add(t1Id);

                p1Id = t3Id;
                p2Id = t1Id;
            }

            // p1 and p2 are recomputed from unclipped offsets because inside the loop they only
            // serve as origins of edge lines for the next intersection.
            startPt = endPt;
            endPt = nextPt;
            normal = nextNormal;
            normalRelative2 = nextNormalRight;
            dir = nextDir;

            p1 = startPt + normal;
            p2 = startPt + normalRelative2;
        }

        // If the first loop stopped at the final point, this closing quad alone forms the whole
        // strip.
        var p3 = endPt + normal;
        var p4 = endPt + normalRelative2;

        Verts.Add(toVec3(p3, zPos));
        int p3Id = Verts.Count-1;
        Verts.Add(toVec3(p4, zPos));
        int p4Id = Verts.Count-1;

        Triangles.Add(p1Id);
        Triangles.Add(p3Id);
        Triangles.Add(p2Id);
        
        Triangles.Add(p2Id);
        Triangles.Add(p3Id);
        Triangles.Add(p4Id);

        mesh.vertices = Verts.ToArray();
        mesh.triangles = Triangles.ToArray();
        mesh.RecalculateNormals();
        // Each call adds its own cleanup; the null check uses Unity's overloaded comparison, which
        // treats an already destroyed mesh as null.
        Singletons.SessionController().OnSessionExit.Add(() =>
        {
            if(mesh != null) {
                mesh.Clear();
                GameObject.Destroy(mesh);
            }

        });
        return mesh;
    }
}
