using System.Collections.Generic;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using UnityEngine;

/// <summary>
/// Builds the scene objects of 3D lines (strokes drawn on surfaces or in the air): a ribbon through the
/// line's points that lies on the surface each point was drawn on (its normal), <see cref="OpLine3dLive.Width"/>
/// to either side, in the line's colour.
/// </summary>
public static class Line3dHelper
{
    /// <summary>Two surfaces closer to parallel than this need no connector point between them.</summary>
    private const float ParallelDot = 0.99f;

    /// <summary>Makes the object of a line (named by its id) under <paramref name="parent"/> and gives it the line's mesh.</summary>
    public static GameObject BuildLine3D(OperationIdLive opId, OpLine3dLive op, Transform parent, bool isPreview)
    {
        var go = new GameObject($"Line3D {op.ObjectContextPath}");
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.AddComponent<MeshFilter>();
        var renderer = go.AddComponent<MeshRenderer>();
        renderer.material = new Material(Shader.Find("Unlit/Color"));
        Apply(go, opId, op, isPreview);
        return go;
    }

    /// <summary>Brings the built object of the line (looked up by its id) up to date with the operation.</summary>
    public static void UpdateLine3D(OperationIdLive opId, OpLine3dLive op, Dictionary<PropertyId, GameObject> built, bool isPreview)
    {
        if (op?.ObjectContextPath == null || built == null || !built.TryGetValue(op.ObjectContextPath, out var go) || go == null)
            return;
        Apply(go, opId, op, isPreview);
    }

    /// <summary>
    /// When a stroke passes from one surface to another that is not coplanar with it, the point on the
    /// edge where the two surfaces meet (nearest the middle of the step) and the normal there, so the
    /// ribbon follows the surfaces around the edge; null when no connector is needed or none exists.
    /// </summary>
    public static Pair<Float3, Float3> CalculateCoPlanarConnectorPointIfNeeded(Float3 from, Float3 to, Float3 fromNormal, Float3 toNormal)
    {
        var n1 = fromNormal.SafeNormalize(Float3.YAxis);
        var n2 = toNormal.SafeNormalize(Float3.YAxis);
        var dot = Float3.Dot(n1, n2);
        if (dot > ParallelDot || dot < -ParallelDot)
            return null;

        // The planes through each point: n1·x = h1 and n2·x = h2. Their intersection is the edge.
        var h1 = Float3.Dot(n1, from);
        var h2 = Float3.Dot(n2, to);
        var det = 1 - dot * dot;
        var onEdge = ((h1 - h2 * dot) * n1 + (h2 - h1 * dot) * n2) / det;
        var edgeDir = Float3.Cross(n1, n2).Normalize();
        var middle = (from + to) * 0.5f;
        var connector = onEdge + edgeDir * Float3.Dot(edgeDir, middle - onEdge);

        // A connector far from the step means the surfaces do not meet between the points.
        var step = Float3.Distance(from, to);
        if (Float3.Distance(connector, middle) > step)
            return null;
        return new Pair<Float3, Float3>(connector, (n1 + n2).SafeNormalize(n1));
    }

    private static void Apply(GameObject go, OperationIdLive opId, OpLine3dLive op, bool isPreview)
    {
        go.name = $"Line3D {op.ObjectContextPath} ({opId})";
        var filter = go.GetComponent<MeshFilter>();
        if (filter != null)
            filter.sharedMesh = BuildRibbon(op.Points, op.Normals, op.Width);
        var renderer = go.GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            var color = op.Color.ToColor();
            if (isPreview)
                color.a *= 0.5f;
            renderer.material.color = color;
        }
    }

    private static Mesh BuildRibbon(List<Float3> points, List<Float3> normals, float halfWidth)
    {
        var mesh = new Mesh();
        if (points == null || points.Count < 2)
            return mesh;

        var verts = new List<Vector3>();
        var norms = new List<Vector3>();
        var tris = new List<int>();
        for (var i = 0; i < points.Count; i++)
        {
            var prev = points[i > 0 ? i - 1 : i];
            var next = points[i < points.Count - 1 ? i + 1 : i];
            var dir = (next - prev).SafeNormalize(Float3.XAxis);
            var normal = normals != null && i < normals.Count ? normals[i].SafeNormalize(Float3.YAxis) : Float3.YAxis;
            var side = Float3.Cross(normal, dir).SafeNormalize(Float3.ZAxis) * halfWidth;
            verts.Add((points[i] + side).ToVec3());
            verts.Add((points[i] - side).ToVec3());
            norms.Add(normal.ToVec3());
            norms.Add(normal.ToVec3());
            if (i == 0)
                continue;
            var b = verts.Count - 4;
            tris.AddRange(new[] { b, b + 2, b + 1, b + 1, b + 2, b + 3 });
        }

        mesh.SetVertices(verts);
        mesh.SetNormals(norms);
        mesh.SetTriangles(tris.ToArray(), 0);
        mesh.RecalculateBounds();
        return mesh;
    }
}
