/*
 * Builds a board with a fixed 1 by 1 frame whose single surface holds a users-board creation
 * controller. The surface is added before base.BuildPrefab runs.
 */
using UnityEngine;

public class UsersBoard : GenericBoard
{
    public override float BoardWidth => 1;
    public override float BoardHeight => 1;

    /// <summary>
    /// The display name and surface are set before base.BuildPrefab is called.
    /// </summary>
    public override GameObject BuildPrefab()
    {
        BoardTypeDisplayName = "UserBoard";

        //These variables are important and need to be set/declared from the proper information. 
        Surfaces.Add(new UsersBoardDisplaySurface());
        return base.BuildPrefab();
    }

    protected override GameObject BuildBoardFrame()
    {
        var boardFactory = new BoardFactory();
        // Uses the same predefined layout as Whiteboard. It is sized 1 by 1 from the overrides and
        // turned -90 degrees about X.
        var wholeBoard = boardFactory.CreateBoard(PredefinedBoards.WhiteboardImageboardStreamboardUsersboard());
        wholeBoard.SetSize(new Vector2(BoardWidth, BoardHeight));
        var boardModel = wholeBoard.gameObject;
        boardModel.transform.localRotation = Quaternion.Euler(new Vector3(-90, 0, 0));
        return boardModel;
    }
}
