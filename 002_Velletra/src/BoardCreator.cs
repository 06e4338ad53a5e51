/*
 * Turns a BoardType value into a board GameObject. GetBoard picks the matching GenericBoard
 * subclass, runs its Setup and returns its Board object, and the creator itself is one shared
 * instance.
 */
using System;
using UnityEngine;

public class BoardCreator
{
    public enum BoardType
    {
        Whiteboard,
        PdfBoard,
        VideoBoard,
        ImageBoard,
        StreamBoard,
        UsersBoard,
        TextBoard
    }

    private static BoardCreator boardCreator;

    /// <summary>
    /// Created on first access and reused by every later call.
    /// </summary>
    public static BoardCreator Instance => boardCreator ?? (boardCreator = new BoardCreator());

    public GameObject GetBoard(BoardType type)
    {
        GenericBoard board;
        switch (type)
        {
            case BoardType.Whiteboard:
                board = new Whiteboard();
                break;

            case BoardType.PdfBoard:
                board = new PDFBoard();
                break;

            case BoardType.VideoBoard:
                board = new VideoBoard();
                break;

            case BoardType.ImageBoard:
                board = new ImageBoard();
                break;

            case BoardType.StreamBoard:
                board = new StreamBoard();
                break;

            case BoardType.UsersBoard:
                board = new UsersBoard();
                break;

            case BoardType.TextBoard:
                board = new TextBoard();
                break;

            // A value outside the listed members, such as a cast integer, throws instead of
            // returning null.
            default:
                throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }

        // Setup runs before Board is read.
        board.Setup();
        return board.Board;
    }
}
