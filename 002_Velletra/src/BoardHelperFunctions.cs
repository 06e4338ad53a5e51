/*
 * Plain data holders for building boards: a default and hover prefab pair, that pair together with
 * a per-piece callback, and a description of a whole board with its name, size, owner, backing,
 * per-side prefab lists, fitter prefabs and corner prefabs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BoardHelperFunctions
{
    /// <summary>
    /// Extension shortcut that wraps a single prefab as the default and leaves Hover null.
    /// </summary>
    public static BoardDefaultHoverPrefabs ToBoardPrefabs(this GameObject g)
    {
        return new BoardDefaultHoverPrefabs(g);
    }
}

public class BoardDefaultHoverPrefabs
{
    public GameObject Default;

    public GameObject Hover;

    public BoardDefaultHoverPrefabs(GameObject defaultPrefab, GameObject hoverPrefab)
    {
        Default = defaultPrefab;
        Hover = hoverPrefab;
    }

    /// <summary>
    /// Hover stays null here, so anything that reads Hover must allow for null.
    /// </summary>
    public BoardDefaultHoverPrefabs(GameObject defaultPrefab)
    {
        Default = defaultPrefab;
    }
}

public class BoardPrefabAndMenuCreationData
{
    public BoardDefaultHoverPrefabs Prefabs;
    /// <summary>
    /// Callback that takes a Board, a bool, a BoardPiece and a Transform and returns a GameObject;
    /// these classes only store it and never call it.
    /// </summary>
    public Func<Board, bool, BoardPiece, Transform, GameObject> MVMContainerInformation;
}

public class BoardCreationData
{
    public string Name;

    public Vector2 Size;

    public Board Owner;

    public GameObject BoardBackingPrefab;

    public List<BoardPrefabAndMenuCreationData> RightSidePrefabs;

    public List<BoardPrefabAndMenuCreationData> LeftSidePrefabs;

    public List<BoardPrefabAndMenuCreationData> TopSidePrefabs;

    public List<BoardPrefabAndMenuCreationData> BottomSidePrefabs;

    public GameObject TopFitterPrefab;

    public GameObject BottomFitterPrefab;

    public GameObject LeftFitterPrefab;

    public GameObject RightFitterPrefab;

    public GameObject TopLeftCornerPrefab;

    public GameObject TopRightCornerPrefab;

    public GameObject BottomLeftCornerPrefab;

    public GameObject BottomRightCornerPrefab;
}
