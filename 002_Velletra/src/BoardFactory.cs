/*
 * Assembles a board frame from prefabs: a root object carrying a Board, a backing, four rotated
 * corners and four sides, each side a chain of pieces laid between two corners. CreateBoard builds
 * the backing and corners first. Then AddFitters rewrites the four side lists in the creation data
 * so a fitter entry sits before, between and after the given entries, and only after that does
 * CreateSide turn each list into pieces. Every piece goes through InstantiatePiece, which fills
 * the shared PrefabBoundAccessor cache with the prefab's bounds before cloning it. Pieces are
 * linked through PrevSibling and NextSibling, and each side becomes a grab handle for the whole
 * root.
 */
using System.Collections.Generic;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;

public class BoardFactory
{
	public Board CreateBoard(BoardCreationData creationData)
	{

		var rootGameObj = new GameObject(creationData.Name+" Board Root");
		var board = rootGameObj.AddComponent<Board>();

		creationData.Owner = board;
				
		var backing           = InstantiatePiece(creationData.BoardBackingPrefab      , rootGameObj.transform);
		board.Backing = backing;

		// Corners come before the sides because CreateSide uses their BoardPiece components as the
		// start and end of each side's sibling chain.
		board.TopLeftCorner     = InstantiatePiece(creationData.TopLeftCornerPrefab     , rootGameObj.transform);
		board.TopRightCorner    = InstantiatePiece(creationData.TopRightCornerPrefab    , rootGameObj.transform);
		board. BottomLeftCorner = InstantiatePiece(creationData.BottomLeftCornerPrefab,  rootGameObj.transform);
		board.BottomRightCorner = InstantiatePiece(creationData.BottomRightCornerPrefab, rootGameObj.transform);

		// All corners are turned about Z: top-left and bottom-right by +90 degrees, top-right and
		// bottom-left by -90.
		board.TopLeftCorner.transform    .localRotation = Quaternion.Euler(0, 0, 90);
		board.TopRightCorner.transform   .localRotation = Quaternion.Euler(0, 0, -90);
		board.BottomRightCorner.transform.localRotation = Quaternion.Euler(0, 0, 90);
		board. BottomLeftCorner.transform.localRotation = Quaternion.Euler(0, 0, -90);
		
		// Must run before CreateSide because it replaces the four side lists in creationData with
		// fitter-padded copies, so a side given N entries is built from 2N+1, e.g. [A, B] becomes
		// [F, A, F, B, F].
		AddFitters(creationData);


		// CreateSide sets NextSibling on its begin corner, so where one corner begins two sides
		// the later call wins: TopLeftCorner ends up linked to the Left side's first piece, not
		// the Top side's.
		board.TopSide    = CreateSide("Top"   , creationData.TopSidePrefabs   , rootGameObj.transform, board.   TopLeftCorner, board.   TopRightCorner);
		board.BottomSide = CreateSide("Bottom", creationData.BottomSidePrefabs, rootGameObj.transform, board.BottomLeftCorner, board.BottomRightCorner);
		board.LeftSide   = CreateSide("Left"  , creationData.LeftSidePrefabs  , rootGameObj.transform, board.   TopLeftCorner, board.BottomLeftCorner);
		board.RightSide  = CreateSide("Right" , creationData.RightSidePrefabs , rootGameObj.transform, board.  TopRightCorner, board.BottomRightCorner);

		// Each side is a drag handle, and grabbing any of the four moves rootGameObj rather than
		// the side itself.
		var topMover = board.TopSide.AddComponent<GrabbableUiObject>();
		topMover.MoveType     = GrabbableData.MovementTypeEnum.Root;
		topMover.ObjToMove    = rootGameObj;
		topMover.ForceMoveRoot = true;

		var botMover = board.BottomSide.AddComponent<GrabbableUiObject>();
		botMover.MoveType     = GrabbableData.MovementTypeEnum.Root;
		botMover.ObjToMove    = rootGameObj;
		botMover.ForceMoveRoot = true;

		var leftMover = board.LeftSide.AddComponent<GrabbableUiObject>();
		leftMover.MoveType     = GrabbableData.MovementTypeEnum.Root;
		leftMover.ObjToMove    = rootGameObj;
		leftMover.ForceMoveRoot = true;

		var rightMover = board.RightSide.AddComponent<GrabbableUiObject>();
		rightMover.MoveType     = GrabbableData.MovementTypeEnum.Root;
		rightMover.ObjToMove    = rootGameObj;
		rightMover.ForceMoveRoot = true;

		return board;
	}



	/// <summary>
	/// Works like InstantiatePiece but caches bounds under a key given by the caller and adds no
	/// BoardPiece. The key is the piece Id plus "_Default" or "_Hover", which matches the
	/// $"{Id}_{Type}" lookups in the Bounds properties because those are the SubPieceType names.
	/// </summary>
	GameObject InstantiateSubPiece(GameObject prefab, Transform parent, string componentId)
	{
		// Only the first prefab seen for a key is measured; later prefabs with the same key reuse
		// that entry.
		if (!PrefabBoundAccessor.Bounds.ContainsKey(componentId))
			PrefabBoundAccessor.Bounds[componentId] = prefab.GetHierarchyBounds();


		// The layer is set on the prefab itself, so the clone made on the next line inherits it.
		prefab.SetLayerRecursive(Layers.SessionObjects);
		return Object.Instantiate(prefab, parent);
	}

	GameObject InstantiatePiece(GameObject prefab, Transform parent)
	{
		// A prefab with no BoardPiece, or with a null Id, counts as "Empty": a BoardPiece with
		// Percentage 0.5 is added to the prefab, so the clone carries one, which the corner and
		// side code relies on.
		var name = prefab.GetComponent<BoardPiece>()?.Id??"Empty";

		if(name == "Empty")
		{
			var p = prefab.AddComponent<BoardPiece>();
			p.Percentage = 0.5f;
		}

		// Bounds are keyed by Id, so all "Empty" pieces share one entry, measured from the first
		// empty prefab.
		if (!PrefabBoundAccessor.Bounds.ContainsKey(name))
			PrefabBoundAccessor.Bounds[name] = prefab.GetHierarchyBounds();


		prefab.SetLayerRecursive(Layers.SessionObjects);
		return Object.Instantiate(prefab, parent.transform);
	}

	GameObject CreateSide(string name, 
						  List<BoardPrefabAndMenuCreationData> data, 
						  Transform parent,
						  GameObject beginCorner,
						  GameObject endCorner)
	{
		if (data == null)
			throw new System.Exception("SPECIFY ALL SIDES PLEASE");

		var side = new GameObject(name);

		side.transform.SetParent(parent, false);

		// prev walks the chain: it starts at the begin corner, and each linked piece becomes the
		// next one's PrevSibling.
		var prev = beginCorner.GetComponent<BoardPiece>();

		foreach (var dat in data)
		{
			GameObject piece;
			BoardPiece p;
			
			if (dat.Prefabs != null)
			{
				
				if (dat.Prefabs.Hover != null)
				{
					// A piece with a hover variant gets an empty container, and its Default and
					// Hover prefabs are cloned as children that BoardSubPiece swaps.
					var piece_Parent_Representative_OfSubcomps = new GameObject("Root Piece");
					piece = InstantiatePiece(piece_Parent_Representative_OfSubcomps, side.transform);

					p = piece.GetComponent<BoardPiece>();
					
					// Owner must be set before the sub-pieces are initialised and the hover toggle
					// runs, because the active-sub-piece handler reads Owner.CurrentSize.
					p.Owner = parent.GetComponent<Board>();


					p.PrevSibling                = prev;
					p.PrevSibling.NextSibling = p;

					prev = p;

					var sub = InstantiateSubPiece(dat.Prefabs.Default, piece.transform, p.Id+"_Default").AddComponent<BoardSubPiece>();
					sub.Type = BoardSubPiece.SubPieceType.Default;
					
					sub.Initialize(p);

					var hov_sub = InstantiateSubPiece(dat.Prefabs.Hover, piece.transform, p.Id+"_Hover").AddComponent<BoardSubPiece>();
					hov_sub.Type = BoardSubPiece.SubPieceType.Hover;
					
					hov_sub.Initialize(p);


					// Through the handlers just subscribed, the flip to true makes the Hover child
					// active. The flip back makes the Default child active and deactivates Hover,
					// so the piece ends unhovered with only Default shown.
					p.IsHovered.Value = !p.IsHovered.Value;
					////Need to trigger sub piece change events that just fire when the prefabs load in
					p.IsHovered.Value = !p.IsHovered.Value;
				}
				else
				{
					piece = InstantiatePiece(dat.Prefabs.Default, side.transform);

					p = piece.GetComponent<BoardPiece>();

					// side is already parented under the root, so the Board is found by searching
					// upwards.
					p.Owner = side.GetComponentInParent<Board>();


					p.PrevSibling                = prev;
					p.PrevSibling.NextSibling = p;

					prev = p;
				}
			}
			else
			{
				// An entry with no prefabs becomes a placeholder that is never linked into the
				// sibling chain; prev stays unchanged, so its neighbours link past it.
				piece = InstantiatePiece(new GameObject("Empty Piece"), side.transform);
				
				p = piece.GetComponent<BoardPiece>();
				p.Owner = side.GetComponentInParent<Board>();
			}

			// This runs for every entry, placeholders included; BoardPiece.InitializeUI later
			// invokes it to build the piece's UI.
			p.UiBuildInformation = dat.MVMContainerInformation;
		}

		// Closes the chain: the last linked piece, or the begin corner if none was linked, points
		// forward to the end corner. The end corner's PrevSibling is not set here.
		prev.NextSibling = endCorner.GetComponent<BoardPiece>();
        return side;
	}


	//At the end of each side and beginning, we add a 'fitter'.
	//This is done because when we want our middle pieces to fit between the two
	//corners of each side, they do not adjust to the whole length
	//So need an additional 'fitter' piece to stretch our middle pieces to ensure
	//they fit perfectly between the corners of each side.
	void AddFitters(BoardCreationData creationData)
	{
		List<BoardPrefabAndMenuCreationData> nextVersionTop = new List<BoardPrefabAndMenuCreationData>();
		
		foreach (var top in creationData.TopSidePrefabs)
		{
			// Fitters use the side's own fitter prefab and fall back to the shared FitterCube when
			// none is given.
			nextVersionTop.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.TopFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
			nextVersionTop.Add(top);
		}
		
		nextVersionTop.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.TopFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
		creationData.TopSidePrefabs = nextVersionTop;



		List<BoardPrefabAndMenuCreationData> nextVersionTopBottom = new List<BoardPrefabAndMenuCreationData>();

		foreach (var top in creationData.BottomSidePrefabs)
		{
			nextVersionTopBottom.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.BottomFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
			nextVersionTopBottom.Add(top);
		}

		nextVersionTopBottom.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.BottomFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
		creationData.BottomSidePrefabs = nextVersionTopBottom;




		List<BoardPrefabAndMenuCreationData> nextVersionLeft = new List<BoardPrefabAndMenuCreationData>();

		foreach (var top in creationData.LeftSidePrefabs)
		{
			nextVersionLeft.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.LeftFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
			nextVersionLeft.Add(top);
		}

		nextVersionLeft.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.LeftFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
		creationData.LeftSidePrefabs = nextVersionLeft;




		List<BoardPrefabAndMenuCreationData> nextVersionRight = new List<BoardPrefabAndMenuCreationData>();

		foreach (var top in creationData.RightSidePrefabs)
		{
			nextVersionRight.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.RightFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
			nextVersionRight.Add(top);
		}

		nextVersionRight.Add(new BoardPrefabAndMenuCreationData() { Prefabs = new BoardDefaultHoverPrefabs(creationData.RightFitterPrefab ?? Singletons.WellKnownBoardAssets().FitterCube) });
		creationData.RightSidePrefabs = nextVersionRight;
	}
}
