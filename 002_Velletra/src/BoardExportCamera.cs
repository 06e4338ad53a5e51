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

        // The surface's flat axis (its normal) is the one of its own axes its bounds barely reach
        // along; of the other two, the one nearer the world's up is its height. The camera looks at
        // its front (against the normal, on the side of the board's forward) from half a metre.
        var axes = new[] { framed.right, framed.up, framed.forward };
        var reach = new float[3];
        for (int i = 0; i < 3; i++)
            reach[i] = Vector3.Project(bounds.size, axes[i]).magnitude;
        int normal = 0;
        for (int i = 1; i < 3; i++)
            if (reach[i] < reach[normal])
                normal = i;
        int a = (normal + 1) % 3, b = (normal + 2) % 3;
        int upAxis = Mathf.Abs(Vector3.Dot(axes[a], Vector3.up)) >= Mathf.Abs(Vector3.Dot(axes[b], Vector3.up)) ? a : b;
        int rightAxis = upAxis == a ? b : a;
        var width = Mathf.Max(reach[rightAxis], 0.01f);
        var height = Mathf.Max(reach[upAxis], 0.01f);
        var look = Vector3.Dot(axes[normal], board.forward) >= 0 ? axes[normal] : -axes[normal];
        var camUp = Vector3.Dot(axes[upAxis], Vector3.up) >= 0 ? axes[upAxis] : -axes[upAxis];

        exportCamera.transform.SetPositionAndRotation(bounds.center - look * 0.5f, Quaternion.LookRotation(look, camUp));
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
