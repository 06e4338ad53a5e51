/*
 * Holds inspector references to the board's corner, handle, backing and piece prefabs, its meshes
 * and textures, and a uniform UI canvas scale. On first request it builds a 10 by 10 quad in the
 * XZ plane that shows from both sides. The quad is cached for later calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class WellKnownBoardAssets : MonoBehaviour
{
    public GameObject BottomLeft;
    public GameObject BottomRight;
    public GameObject TopLeft;
    public GameObject TopRight;

    public GameObject FitterCube;
    public GameObject LargeFitterCube;
    public GameObject BottomLeftLarge;
    public GameObject BottomRightLarge;
    public GameObject SmallBoardPiece;
    public GameObject LeftHandle;
    public GameObject RightHandle;
    public GameObject BottomHandle;
    public GameObject BoardBacking;
    public GameObject LargeBoardPiece;
    public GameObject VideoBoardBottom;

    public Mesh BoardMesh;
    private Mesh twoSidedBoardMesh;
    /// <summary>
    /// Built on first access and cached, once per component instance.
    /// </summary>
    public Mesh TwoSidedBoardMesh
    {
        get
        {
            if(twoSidedBoardMesh == null)
            {
                twoSidedBoardMesh = GetTwoSidedBoardMesh();
            }
            return twoSidedBoardMesh;
        }
    }

    public Texture2D BoardLineTexture;

    public Texture2D BoardTransparentTexture;

    /// <summary>
    /// The same converter factor on all three axes, read when the component is created.
    /// </summary>
    public readonly Vector3 UiCanvasScale = new Vector3(WorldSpaceUISpaceConverter.UIScale, WorldSpaceUISpaceConverter.UIScale, WorldSpaceUISpaceConverter.UIScale);


    private Mesh GetTwoSidedBoardMesh()
    {
        var twoSidedMesh = new Mesh();
        twoSidedMesh.name = "TwoSidedPlane";

        List<Vector3> vertices = new List<Vector3>();
        // Corners of a 10 by 10 square centred on the origin at y = 0, as (x, z): 0 is (-5,-5), 1
        // is (-5,5), 2 is (5,-5) and 3 is (5,5).
        vertices.Add(new Vector3(-5, 0, -5));
        vertices.Add(new Vector3(-5, 0, 5));
        vertices.Add(new Vector3(5, 0, -5));
        vertices.Add(new Vector3(5, 0, 5));

        twoSidedMesh.vertices = vertices.ToArray();


        List<Vector2> uvs = new List<Vector2>();
        // UVs run opposite to the positions, so vertex 0 at (-5,-5) maps to (1,1) and vertex 3 at
        // (5,5) maps to (0,0), flipping the texture on both axes.
        uvs.Add(new Vector2(1f, 1f));
        uvs.Add(new Vector2(1f, 0f));
        uvs.Add(new Vector2(0f, 1f));
        uvs.Add(new Vector2(0f, 0f));
        twoSidedMesh.uv = uvs.ToArray();

        List<Vector3> indexValues = new List<Vector3>();
        // Triangles are packed three indices per Vector3 and unpacked below. The second pair
        // repeats the first with reversed winding, (0,1,3) against (0,3,1), so each face has a
        // twin facing the other way.
        indexValues.Add(new Vector3(0, 3, 1));
        indexValues.Add(new Vector3(3, 0, 2));
        indexValues.Add(new Vector3(0, 1, 3));
        indexValues.Add(new Vector3(3, 2, 0));

        var indexTransformed = new List<int>();
        foreach (var index in indexValues)
        {
            indexTransformed.Add((int)index.x);
            indexTransformed.Add((int)index.y);
            indexTransformed.Add((int)index.z);
        }

        // Indices go into submesh 0 as a triangle list; no normals are set here.
        twoSidedMesh.SetIndices(indexTransformed.ToArray(), MeshTopology.Triangles, 0);

        return twoSidedMesh;

    }
}
