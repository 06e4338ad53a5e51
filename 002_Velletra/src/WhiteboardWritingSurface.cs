using UnityEngine;
using Velletra.EngineConnector;

public class WhiteboardWritingSurface : GenericBoardSurface
{
    /// <summary>
    /// A transparent drawing layer scaled to a tenth of the board size. For example, a 2 by 1 board
    /// gives a local scale of (0.2, 1, 0.1).
    /// </summary>
    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "DrawingSurface";
        GameObject WritingBoardSurface = base.GetSurface(width, height, surfaceMesh, boardRoot);

        AddWritingSurfaceScripts(WritingBoardSurface, boardRoot);

        var WrtingRenderer = WritingBoardSurface.GetComponent<MeshRenderer>();
        WrtingRenderer.sharedMaterial = new Material(InternalShaderAccess.UnlitShader);
        WrtingRenderer.sharedMaterial.EnableKeyword("_CUTOUT");
        // The transparent base texture means only strokes show over the display surface.
        WrtingRenderer.sharedMaterial.SetTexture("_MainTex", Singletons.WellKnownAssets().transparentTexture);

        //Would be nice if we didn't have to use a magicstring scale
        WritingBoardSurface.transform.localScale = new Vector3(width, 1, height) * 0.1f;

        //Disable meshcollider temporarily to prevent shader getting misaligned on the first texture switch for some reason
        WritingBoardSurface.GetComponent<MeshCollider>().enabled = false;
        // The closure captures this surface, and the collider returns one frame later.
        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () => WritingBoardSurface.GetComponent<MeshCollider>().enabled = true);

        // Each board gets its own material, which is released on session exit.
        HelperFunctions.DestroyOnExitSession(WritingBoardSurface.GetComponent<MeshRenderer>().sharedMaterial);

        return WritingBoardSurface;
    }

}
