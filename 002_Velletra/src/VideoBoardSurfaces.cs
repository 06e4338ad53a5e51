/*
 * Defines two video board surfaces. The display surface builds an unlit, opaque, collider-free
 * mesh with a VideoPlayerWrapper, and adds VideoPlaybackProperties to the board root. The error
 * surface builds a hidden world-space canvas with a fixed message and exposes it through
 * ErrorDisplay so VideoBoard can pass it to the wrapper.
 */
using Velletra.PropertyImplementations;
using UnityEngine;
using Velletra.EngineConnector;

public class VideoBoardDisplaySurface : GenericBoardSurface
{
    public VideoPlaybackProperties VideoProperties;
    public VideoPlayerWrapper VideoPlayerWrapper;
    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "VideoDisplay";
        var displayBoardSurface = base.GetSurface(width, height, surfaceMesh, boardRoot);

        // The playback properties go on the board root, not on the display surface.
        VideoProperties = boardRoot.AddComponent<VideoPlaybackProperties>();
        // Each call makes a new material. It is registered for destruction when the session exits.
        displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial = new Material(InternalShaderAccess.UnlitShader);
        displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 2000; //opaque object
        displayBoardSurface.GetComponent<MeshRenderer>().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        VideoPlayerWrapper = displayBoardSurface.AddComponent<VideoPlayerWrapper>();

        // The collider is removed, so this surface does not take hits.
        Object.Destroy(displayBoardSurface.GetComponent<MeshCollider>());
        HelperFunctions.DestroyOnExitSession(displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial);
        return displayBoardSurface;
    }

}

public class VideoBoardErrorDisplaySurface : GenericBoardSurface
{
    /// <summary>
    /// Null until GetSurface runs.
    /// </summary>
    public GameObject ErrorDisplay;

    /// <summary>
    /// The size and mesh arguments are ignored. The canvas has a fixed 400 by 600 text rect, scaled
    /// by UiCanvasScale.
    /// </summary>
    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "ErrorDisplay";
        var errorDisplay = new GameObject(SurfaceName);
        var errorCanvas = errorDisplay.AddComponent<Canvas>();
        errorCanvas.renderMode = RenderMode.WorldSpace;

        var textDisplay = new GameObject("ErrorText");
        textDisplay.transform.SetParent(errorDisplay.transform);
        var tmpTextComponent = textDisplay.AddComponent<TMPro.TextMeshProUGUI>();
        tmpTextComponent.text = "Video Content Error!";
        tmpTextComponent.color = new Color(0.8f, 0.8f, 0.8f, 1f);
        tmpTextComponent.alignment = TMPro.TextAlignmentOptions.Midline;
        tmpTextComponent.rectTransform.sizeDelta = new Vector2(400, 600);
        tmpTextComponent.font = Singletons.WellKnownAssets().MainFontTMPro;
        // Overflow lets the 100-point text extend past its rect instead of being cut off.
        tmpTextComponent.overflowMode = TMPro.TextOverflowModes.Overflow;
        tmpTextComponent.fontSize = 100;

        textDisplay.transform.localScale = Singletons.WellKnownBoardAssets().UiCanvasScale;
        textDisplay.transform.localEulerAngles = new Vector3(90, 180, 0);

        // Starts hidden, so the message only shows once something activates it.
        errorDisplay.SetActive(false);
        ErrorDisplay = errorDisplay; //This is used by external scripts, such as the VideoBoard
        return errorDisplay;
    }
    
}
