/*
 * Builds an image board: the generic board with a display surface and a transparent drawing
 * surface stacked after it, framed by another predefined board layout and marked two-sided on its
 * size controller. The writing surface's collider turns on one frame after creation.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class ImageBoard : GenericBoard
{
    public override GameObject BuildPrefab()
    {
        BoardTypeDisplayName = "ImageBoard";

        // Order matters: GenericBoard.BuildPrefab offsets each surface 0.001 further than the one
        // before, so the writing surface sits one step off the display surface.
        Surfaces.Add(new ImageBoardDisplaySurface());
        Surfaces.Add(new ImageBoardWritingSurface());

        var rootObj = base.BuildPrefab();

        // The root is inactive after the base build, so the search has to include inactive
        // objects.
        rootObj.GetComponentInChildren<ImageBoardController>(true).SizeController = SizeController;
        SizeController.TwoSidedBoard = true;
        return rootObj;
    }
    protected override GameObject BuildBoardFrame()
    {
        var boardFactory = new BoardFactory();
        var board = boardFactory.CreateBoard(PredefinedBoards.WhiteboardImageboardStreamboardUsersboard());
        board.SetSize(new Vector2(BoardWidth, BoardHeight));
        var board1 = board.gameObject;
        board1.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        return board1;
    }
}

public class ImageBoardWritingSurface : GenericBoardSurface
{
    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "DrawingSurface";
        // Ignores the passed mesh and uses the two-sided mesh instead.
        var surface = base.GetSurface(width, height, Singletons.WellKnownBoardAssets().TwoSidedBoardMesh, boardRoot);
        AddWritingSurfaceScripts(surface, boardRoot);

        var surfaceMeshRenderer = surface.GetComponent<MeshRenderer>();
        // Each call creates its own unlit cutout material with a transparent texture.
        surfaceMeshRenderer.sharedMaterial = new Material(InternalShaderAccess.UnlitShader);
        surfaceMeshRenderer.sharedMaterial.EnableKeyword("_CUTOUT");
        surfaceMeshRenderer.sharedMaterial.SetTexture("_MainTex", Singletons.WellKnownAssets().transparentTexture);
        surfaceMeshRenderer.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        surfaceMeshRenderer.sharedMaterial.DestroyOnExitSession();

        // The collider is enabled one frame later, and the callback returns early if the surface
        // was destroyed in the meantime.
        surface.GetComponent<MeshCollider>().enabled = false;
        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
        {
            if (surface.NullOrDestroyed())
                return;
            surface.GetComponent<MeshCollider>().enabled = true;
        });
        return surface;
    }

}

public class ImageBoardDisplaySurface : GenericBoardSurface
{
    public override GameObject GetSurface(float width, float height, Mesh surfaceMesh, GameObject boardRoot)
    {
        SurfaceName = "ImageBoardDisplay";
        var surface = base.GetSurface(width, height, surfaceMesh, boardRoot);

        surface.GetComponent<MeshRenderer>().sharedMaterial = new Material(InternalShaderAccess.UnlitShader);
        surface.GetComponent<MeshRenderer>().reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;

        // The controller gets this surface's renderer as its display.
        surface.AddComponent<ImageBoardController>().ImageDisplay = surface.GetComponent<MeshRenderer>();
        surface.GetComponent<MeshRenderer>().sharedMaterial.DestroyOnExitSession();
        return surface;
    }
}
