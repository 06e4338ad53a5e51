using System.Collections.Generic;
using Velletra.EngineConnector;
using Velletra.PropertyImplementations;
using UnityEngine;
using Assets.Scripts.BoardType;

/// <summary>
/// Builds a board prefab: stacked surfaces plus a frame, under a root that moves and resizes as
/// one.
/// </summary>
public class GenericBoard
{
    public string                      BoardTypeDisplayName;
    public GameObject                  Board;
    public List<GenericBoardSurface> Surfaces = new List<GenericBoardSurface>();

    protected BoardSizeController SizeController;
    protected const float defaultHeight = 1.5f;
    protected const float defaultAspectRatio = 16f / 9f;
    public virtual   float BoardHeight        => defaultHeight;
    /// <summary>
    /// Example: 1.5 * 16/9 gives a default width of about 2.67.
    /// </summary>
    public virtual   float BoardWidth         => defaultHeight * defaultAspectRatio;
    private const    float BoardPlaneZDist    = 0.001f;
    BoardFactory BoardFactory;

    public void Setup()
    {
        Board = BuildPrefab();
    }

    public virtual GameObject BuildPrefab()
    {
        var rootObj = new GameObject(BoardTypeDisplayName);
        rootObj.AddComponent<BoardObjectProperties>();
        rootObj.AddComponent<PrefabContentParent>();
        // A ping over the board highlights its content (the session tracks everything in a board
        // as its content), shown on every renderer under this root, as on a model's part.
        rootObj.AddComponent<HierarchyHighlightController>();
        rootObj.AddComponent<Assets.ObjectControllers.HierarchyLookObjects.HierarchyMaterialHighlightVisualizer>();

        SizeController = rootObj.AddComponent<BoardSizeController>();

        //this offset is set so that the center of the model is at the bottom, so we can 
        //  scale the size of the board easier; the scaling happens in the board's controller script
        GameObject heightOffset = new GameObject("HeightOffset");
        heightOffset.transform.SetParent(rootObj.transform);

        GameObject surfaceParent = new GameObject("SurfaceParent");
        surfaceParent.AddComponent<ObjectCenterPointTracker>();
        surfaceParent.transform.SetParent(heightOffset.transform);

        // Each later surface is offset one BoardPlaneZDist step; after the 90 degree x rotation
        // below this separates the stacked planes.
        var additionalOffset = 0;
        foreach (var surface in Surfaces)
        {
            var surf = surface.GetSurface(BoardWidth,
                BoardHeight,
                Singletons.WellKnownBoardAssets().BoardMesh,
                rootObj);

            surf.transform.SetParent(surfaceParent.transform);
            surf.transform.localPosition += new Vector3(0, BoardPlaneZDist * additionalOffset, 0);
            // Only scaling surfaces are resized by the size controller.
            if (surface.ScalingSurface)
                SizeController.Surfaces.Add(surf);
            additionalOffset++;
        }

        var frame = BuildBoardFrame();
        frame.transform.SetParent(surfaceParent.transform);
        SizeController.Board = frame.GetComponentInChildren<Board>();

        surfaceParent.transform
                    .localEulerAngles = new Vector3(90, 0, 0);

        SizeController.BoardSurfaceParent = surfaceParent;

        //point all generated grabbables at the board root
        foreach (var ui in rootObj.GetComponentsInChildren<GrabbableUiObject>())
            ui.ObjToMove = rootObj;

        heightOffset.transform.localPosition = new Vector3(0, BoardHeight / 2, 0);

        // Left inactive as a template; later GetComponentInChildren calls include inactive
        // objects so they still find the children.
        rootObj.SetActive(false);

        // Null when no surface added writing scripts.
        SizeController.SurfaceController = rootObj.GetComponentInChildren<AnnotationSurfaceController>(true);

        rootObj.GetComponentInChildren<Board>(true)
               .gameObject
               .AddComponent<CommonObjectProperties>();

        rootObj.GetComponentInChildren<Board>(true)
               .gameObject
               .AddComponent<GrabbableObject>();

        return rootObj;
    }

    protected virtual GameObject BuildBoardFrame()
    {
        BoardFactory = new BoardFactory();
        var board = BoardFactory.CreateBoard(PredefinedBoards.EmptyBoard());
        board.SetSize(new Vector2(BoardWidth, BoardHeight));
        var board1 = board.gameObject;
        board1.transform.localRotation = Quaternion.Euler(-90, 0, 0);
        return board1;
    }
}
