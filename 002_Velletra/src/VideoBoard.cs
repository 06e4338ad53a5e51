/*
 * Builds a video board from four surfaces: backing, video display, writing and error display.
 * After base.BuildPrefab, it hands the error display object to the display surface's video player
 * wrapper.
 */
using UnityEngine;

public class VideoBoard : GenericBoard
{
    public override GameObject BuildPrefab()
    {
        BoardTypeDisplayName = "VideoBoard";
        Surfaces.Add(new BoardBackingSurface());

        var displaySurface = new VideoBoardDisplaySurface();
        Surfaces.Add(displaySurface);

        Surfaces.Add(new VideoBoardWritingSurface());

        var errorDisplaySurface = new VideoBoardErrorDisplaySurface();
        Surfaces.Add(errorDisplaySurface);

        var builtPrefab = base.BuildPrefab();

        // VideoPlayerWrapper and ErrorDisplay are only assigned inside each surface's GetSurface.
        // That is why this link is made after base.BuildPrefab.
        displaySurface.VideoPlayerWrapper.ErrorDisplay = errorDisplaySurface.ErrorDisplay;

        return builtPrefab;
    }

    protected override GameObject BuildBoardFrame()
    {
        var boardFactory = new BoardFactory();
        // Uses the VideoBoard layout, sized from the inherited BoardWidth and BoardHeight, and
        // turned -90 degrees about X.
        var wholeBoard = boardFactory.CreateBoard(PredefinedBoards.VideoBoard());
        wholeBoard.SetSize(new Vector2(BoardWidth, BoardHeight));
        var boardModel = wholeBoard.gameObject;
        boardModel.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        return boardModel;
    }
}
