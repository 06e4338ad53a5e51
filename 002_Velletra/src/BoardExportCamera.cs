using UnityEngine;
using Velletra.EngineConnector;

/// <summary>
/// Renders a board's drawing surface, seen straight on, into a new texture for export. It uses its
/// own disabled orthographic camera that sees only the export layer the drawing surface is on.
/// </summary>
public class BoardExportCamera : MonoBehaviour
{
    /// <summary>Width in pixels of an exported image; the height follows the surface's aspect.</summary>
    public int ExportWidth = 2048;

    private static BoardExportCamera instance;
    private Camera exportCamera;

    /// <summary>The export camera, created on first use.</summary>
    public static BoardExportCamera Instance
    {
        get
        {
            if (instance == null)
                instance = new GameObject("Board Export Camera").AddComponent<BoardExportCamera>();
            return instance;
        }
    }

    private void Awake()
    {
        exportCamera = gameObject.AddComponent<Camera>();
        exportCamera.enabled = false;
        exportCamera.orthographic = true;
        exportCamera.clearFlags = CameraClearFlags.SolidColor;
        exportCamera.backgroundColor = Color.white;
        exportCamera.cullingMask = 1 << Layers.ExportLayer;
    }

    /// <summary>
    /// A new texture (the caller destroys it) with the board's drawing surface filling it. Without a
    /// drawing surface the board's whole hierarchy is framed instead.
    /// </summary>
    public Texture2D RenderBoardTexture(Transform board)
    {
        var surface = board.GetComponentInChildren<BoardDrawingSurfaceIdentifier>(true);
        var framed = surface != null ? surface.transform : board;
        var renderers = framed.GetComponentsInChildren<Renderer>(true);
        var bounds = renderers.Length > 0 ? renderers[0].bounds : new Bounds(framed.position, Vector3.zero);
        for (int i = 1; i < renderers.Length; i++)
            bounds.Encapsulate(renderers[i].bounds);

        // Width and height are the world bounds measured along the surface's right and up axes
        // (exact for an upright board facing along a world axis, a little generous when it is
        // turned); the camera looks at its front from half a metre away.
        var right = Vector3.Project(bounds.size, framed.right).magnitude;
        var up = Vector3.Project(bounds.size, framed.up).magnitude;
        var width = Mathf.Max(right, 0.01f);
        var height = Mathf.Max(up, 0.01f);

        exportCamera.transform.SetPositionAndRotation(bounds.center - framed.forward * 0.5f, Quaternion.LookRotation(framed.forward, framed.up));
        exportCamera.orthographicSize = height * 0.5f;
        exportCamera.nearClipPlane = 0.01f;
        exportCamera.farClipPlane = 1f + bounds.size.magnitude;

        var pixelWidth = ExportWidth;
        var pixelHeight = Mathf.Max(1, Mathf.RoundToInt(ExportWidth * height / width));
        exportCamera.aspect = (float)pixelWidth / pixelHeight;

        var rt = RenderTexture.GetTemporary(pixelWidth, pixelHeight, 24);
        var previous = RenderTexture.active;
        exportCamera.targetTexture = rt;
        exportCamera.Render();

        RenderTexture.active = rt;
        var tex = new Texture2D(pixelWidth, pixelHeight, TextureFormat.RGBA32, false);
        tex.ReadPixels(new Rect(0, 0, pixelWidth, pixelHeight), 0, 0);
        tex.Apply();

        RenderTexture.active = previous;
        exportCamera.targetTexture = null;
        RenderTexture.ReleaseTemporary(rt);
        return tex;
    }
}
