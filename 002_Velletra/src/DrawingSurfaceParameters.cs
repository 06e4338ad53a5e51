using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.EngineConnector;
using UnityEngine;
using Ray = UnityEngine.Ray;

/// <summary>
/// Defines behaviors needed for annotating surfaces.
/// </summary>
public class DrawingSurfaceParameters : MonoBehaviour
{
    private BSP2D<Triangle2D, Triangle> reverseUvTriangleMap;
    private bool reverseUvMapUnderConstruction;

    /// <summary>
    /// Get the position in 3-space that corresponds to a particular pen coordinate.
    /// </summary>
    /// <param name="pen">The pen coordinate to reverse project back onto the 3-dimentional model position</param>
    public Vector3? PenCoordinateToModelPosition(Float2 pen)
    {
        return FromFinalPenCoordinate(pen);
    }

    /// <summary>
    /// Pen coordinate to estimated model position without the scroll
    /// </summary>
    public Vector3? PenCoordinateToModelPositionWithoutScroll(Float2 pen)
    {
        return FromFinalPenCoordinate(pen);
    }

    private Vector3? FromFinalPenCoordinate(Float2 pen)
    {
        // The first call starts an asynchronous build and returns null; later calls return null
        // until the build has finished.
        BuildReverseUvMap();

        //The map is under construction, so lets hold until then
        if (reverseUvTriangleMap == null)
            return null;

        if (!reverseUvTriangleMap.Sample(pen, out var triUv, out var triVert))
            return Vector3.zero;

        // For example, a pen point at a UV triangle's centroid gives the weights (1/3, 1/3, 1/3),
        // which select the centroid of the matching 3D triangle.
        var barycentricCoord = triUv.ToBarycentricCoordinates(pen);
        var coords = triVert.FromBarycentricCoordinates(barycentricCoord);

        return transform.TransformPoint(coords.X, coords.Y, coords.Z);
    }

    /// <summary>
    /// Get the pen coordinate corresponding to a particular texture coordinate (UV) of this collider
    /// </summary>
    public Vector2 TextureCoordinateToPenCoordinate(Vector2 uv)
    {
        return new Vector2(uv.x, uv.y);
    }

    public Vector2? RayIntersectionToPenCoordinate(Ray ray)
    {
        var annotationSurface = HelperFunctions.GetComponentInAllParents<AnnotationSurfaceController>(gameObject);

        if (GetCollider().Raycast(ray, out var hit, 1000))
            return new Vector2(hit.textureCoord.x * annotationSurface.BoardRatio.Value, hit.textureCoord.y);

        return null;
    }

    /// <summary>
    /// Get a 3d direction corresponding to the estimated normal of the surface at the position indentified by the given pen coordinates. 
    /// </summary>
    /// <param name="pen">Pen coordinates to use for determining noraml</param>
    public Vector3? PenCoordinateToModelNormal(Float2 pen)
    {
        return GetUpVectorFinal(pen);
    }

    public Vector3? GetUpVectorAtPenWithoutScroll(Float2 pen)
    {
        return GetUpVectorFinal(pen);
    }

    private Vector3? GetUpVectorFinal(Float2 pen)
    {
        BuildReverseUvMap();

        //The map is under construction, so lets hold until then
        if (reverseUvTriangleMap == null)
            return null;

        // A point outside every triangle gives Vector3.zero rather than a unit normal.
        if (!reverseUvTriangleMap.Sample(pen, out _, out var vertexTri))
            return Vector3.zero;
        
        // The normal's sign follows the triangle's winding order.
        var unitNormal = vertexTri.ComputeNormal().Normalize();

        return transform.TransformDirection(unitNormal.X, unitNormal.Y, unitNormal.Z);
    }

    /// <summary>
    /// Get the collider that is used as the basis for annotation on this surface
    /// </summary>
    public Collider GetCollider() =>
        GetComponent<Collider>();

    private void BuildReverseUvMap()
    {
        if (reverseUvTriangleMap != null)
            return;

        if (reverseUvMapUnderConstruction)
            return;

        // The flag stops a second build from starting while a thread pool build is still running.
        reverseUvMapUnderConstruction = true;

        //Here we pre-copy our mesh data over to some arrays, so we can get these triangles built in a separate task
        var meshDatas = GetComponentsInChildren<MeshFilter>()
            .Select(mf => new object[] { mf.mesh.triangles, mf.mesh.uv, mf.mesh.vertices })
            .ToList();

        ThreadPool.QueueUserWorkItem(_ => DoBuildReverseUvMap(meshDatas));
    }

    private void DoBuildReverseUvMap(List<object[]> meshDatas)
    {
        try
        {
            var newMap = new BSP2D<Triangle2D, Triangle>();

            foreach (var md in meshDatas)
            {
                var triangles = (int[])md[0];
                var uv = (Vector2[])md[1];
                var vertices = (Vector3[])md[2];

                var triangleRev = new List<Pair<Triangle2D, Triangle>>(triangles.Length / 3);
                // Indices are read in threes; a trailing partial triangle is skipped.
                for (var i = 0; i < triangles.Length - 2; i += 3)
                {
                    var textureCoords = new Triangle2D(
                        new Float2(uv[triangles[i]].x, uv[triangles[i]].y),
                        new Float2(uv[triangles[i + 1]].x, uv[triangles[i + 1]].y),
                        new Float2(uv[triangles[i + 2]].x, uv[triangles[i + 2]].y));

                    var vertCoords = new Triangle(
                        new Float3(vertices[triangles[i]].x, vertices[triangles[i]].y, vertices[triangles[i]].z),
                        new Float3(vertices[triangles[i + 1]].x, vertices[triangles[i + 1]].y, vertices[triangles[i + 1]].z),
                        new Float3(vertices[triangles[i + 2]].x, vertices[triangles[i + 2]].y, vertices[triangles[i + 2]].z));

                    triangleRev.Add(new Pair<Triangle2D, Triangle>(textureCoords, vertCoords));
                }

                //Shuffle the triangles, so we hopefully get a balanced BSP and don't bind too deeply in pathological cases that look like linked lists
                foreach (var r in triangleRev.Shuffle())
                    newMap.Insert(r.A, r.B);
            }

            // The map is published only when complete, so readers never see a partly filled tree.
            reverseUvTriangleMap = newMap;
        }
        finally
        {
            // After an exception the map stays null, so the next call starts a new build.
            reverseUvMapUnderConstruction = false; //Final release, even in Exceptions
        }
    }
}
