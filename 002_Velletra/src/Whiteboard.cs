/*
 * Builds a whiteboard from a display surface and a writing surface, then adds a
 * WhiteboardController to the built prefab.
 */
using UnityEngine;

public class Whiteboard : GenericBoard
{
    public override GameObject BuildPrefab()
    {
        BoardTypeDisplayName = "Whiteboard";

        //These variables are important and need to be set/declared from the proper information.
        Surfaces.Add(new WhiteBoardDisplaySurface());
        Surfaces.Add(new WhiteboardWritingSurface());

        var builtPrefab = base.BuildPrefab();

        // Added after base.BuildPrefab, on the returned prefab root.
        builtPrefab.AddComponent<WhiteboardController>();

        return builtPrefab;
    }

    protected override GameObject BuildBoardFrame()
    {
        var boardFactory = new BoardFactory();
        // Uses the layout shared with UsersBoard, sized from the inherited BoardWidth and
        // BoardHeight, and turned -90 degrees about X.
        var wholeBoard = boardFactory.CreateBoard(PredefinedBoards.WhiteboardImageboardStreamboardUsersboard());
        wholeBoard.SetSize(new Vector2(BoardWidth, BoardHeight));
        var boardModel = wholeBoard.gameObject;
        boardModel.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        return boardModel;
    }
}
