/*
 * Builds the whiteboard's background surface: the base mesh with a new unlit material that tints
 * the board-line texture light grey, drawn in the opaque queue. Its collider is destroyed, and the
 * material is destroyed when the session exits.
 */
using UnityEngine;
using Velletra.EngineConnector;

public class WhiteBoardDisplaySurface : GenericBoardSurface
{

    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "WhiteboardDisplay";
        var displayBoardSurface = base.GetSurface(width, height, surfaceMesh, boardRoot);
        // All three channels are equal, so this is a neutral light grey.
        var surfaceColor = new Color(0.9433962f, 0.9433962f, 0.9433962f);
        displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial = new Material(InternalShaderAccess.UnlitShader);
        displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial.SetTexture("_MainTex", Singletons.WellKnownBoardAssets().BoardLineTexture);
        displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial.SetColor("_BaseColor", surfaceColor);
        // Queue 2000 is Unity's geometry queue.
        displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial.renderQueue = 2000; //opaque object
        HelperFunctions.DestroyOnExitSession(displayBoardSurface.GetComponent<MeshRenderer>().sharedMaterial);

        Object.Destroy(displayBoardSurface.GetComponent<MeshCollider>());
        return displayBoardSurface;
    }

}
