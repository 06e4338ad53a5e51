/*
 * Builds a writing layer for the video board: the base surface mesh plus the writing scripts, an
 * unlit cutout material on a transparent texture, and a collider that is switched off for one
 * frame.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class VideoBoardWritingSurface : GenericBoardSurface
{
    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "DrawingSurface";
        var WritingBoardSurface = base.GetSurface(width, height, surfaceMesh, boardRoot);

        AddWritingSurfaceScripts(WritingBoardSurface, boardRoot);

        var writingRenderer = WritingBoardSurface.GetComponent<MeshRenderer>();
        writingRenderer.sharedMaterial = new Material(InternalShaderAccess.UnlitShader);
        // With the cutout keyword and a transparent base texture set, this layer starts with
        // nothing visible over the video.
        writingRenderer.sharedMaterial.EnableKeyword("_CUTOUT");
        writingRenderer.sharedMaterial.SetTexture("_MainTex", Singletons.WellKnownAssets().transparentTexture);
        writingRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        // The new material is destroyed when the session exits.
        HelperFunctions.DestroyOnExitSession(writingRenderer.sharedMaterial);

        //Disable meshcollider temporarily to prevent shader getting misaligned on the first texture switch for some reason
        WritingBoardSurface.GetComponent<MeshCollider>().enabled = false;             
        // The collider comes back on after one frame, on the main thread.
        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () => WritingBoardSurface.GetComponent<MeshCollider>().enabled = true);        

        return WritingBoardSurface;
    }
}
