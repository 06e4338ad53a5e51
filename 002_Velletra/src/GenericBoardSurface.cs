/*
 * Creates one board surface object: a shared mesh with renderer and collider on the export layer,
 * which subclasses give their own material and behaviour. AddWritingSurfaceScripts adds drawing
 * support to a surface and the annotation visualizers to the board root.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class GenericBoardSurface
{
    public string        SurfaceName;
    public bool          ScalingSurface = true;
    /// <summary>
    /// width, height and boardRoot are not used here.
    /// </summary>
    public virtual GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        GameObject      surface    = new GameObject(SurfaceName);
        surface.AddComponent<MeshFilter>();
        surface.GetComponent<MeshFilter>().sharedMesh = surfaceMesh;
        surface.AddComponent<MeshRenderer>();
        surface.AddComponent<MeshCollider>();
        surface.layer = Layers.ExportLayer;
        return surface;
    }

    protected void AddWritingSurfaceScripts(GameObject surface, GameObject boardRoot)
    {
        surface.AddComponent<BoardDrawingSurfaceIdentifier>();
        surface.AddComponent<DrawingSurfaceParameters>();
        boardRoot.AddComponent<AnnotationSurfaceController>();
        boardRoot.AddComponent<Annotation2dVisualizer>();
        boardRoot.AddComponent<Text2DVisualizer>();
        boardRoot.AddComponent<Image2DVisualizer>();
        boardRoot.AddComponent<Line2DVisualizer>();
        boardRoot.AddComponent<BoardObjectProperties>();
        surface.layer = Layers.ExportLayer;
    }
}
