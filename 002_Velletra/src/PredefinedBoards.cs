/*
 * Holds the board layout presets and the callbacks that build each board piece's menu. EmptyBoard
 * supplies new, empty per-side lists plus the standard backing, fitter and corner prefabs. Each
 * preset starts from it, swaps in large bottom corners and a large bottom fitter where it uses a
 * VideoBoardBottom bar, and adds one piece per side. Menu callbacks instantiate a named UI prefab
 * under the given parent, bind it to the board's root id or to the piece's hover state, and set
 * its local rotation.
 */
using System.Collections.Generic;
using UnityEngine;

using Velletra.UI.Content.Boards;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;

public static class PredefinedBoards  {

	/// <summary>
	/// Maps the board's GameObject to its tracked session id and reduces that to the root id, which
	/// the top bar and control menus are set up against.
	/// </summary>
	static PropertyId FindBoardRoot (Board currBoard)
	{
		return Singletons.SessionObjectTracker().FindIdWithGameObject (currBoard.gameObject).ToRootId ();
	}
	
	//Board piece GameObject creation functions
	public static GameObject TopBarMenu (Board currentBoard, bool isVR, BoardPiece currentPiece, Transform parent)
	{
		// The top bar is turned 180° about X, while every other menu here turns 180° about Y.
		GameObject go = GameObject.Instantiate (Singletons.UiPrefabLookup().GetBoardPrefabByName ("Board Top Bar"), parent);
		go.GetComponent<BoardTopBarBindings>().Setup (FindBoardRoot (currentBoard));
		go.transform.localEulerAngles = Vector3.right * 180;
		return go;
	}
	
	public static GameObject SetupVideoBoardMenu (Board currentBoard, bool isVR, BoardPiece currentPiece, Transform parent)
	{
		// Video, PDF and stream controls follow the same pattern as the top bar and differ only in
		// prefab name and binding component.
		GameObject go = GameObject.Instantiate(Singletons.UiPrefabLookup().GetBoardPrefabByName("Board Video Controls"), parent);
		go.GetComponent<BoardVideoControlsBindings>().Setup(FindBoardRoot(currentBoard));
		go.transform.localEulerAngles = Vector3.up * 180;
		return go; 
	} 
	
	public static GameObject SetupPDFBoardMenu (Board currentBoard, bool isVR, BoardPiece currentPiece, Transform parent)
	{
		GameObject go = GameObject.Instantiate (Singletons.UiPrefabLookup().GetBoardPrefabByName ("Board Pdf Controls"), parent);
		go.GetComponent<BoardPdfControlsBindings> ().Setup (FindBoardRoot(currentBoard));
		go.transform.localEulerAngles = Vector3.up * 180;
		return go; 
	} 

	public static GameObject SetupStreamBoardMenu (Board currentBoard, bool isVR, BoardPiece currentPiece, Transform parent)
	{
		GameObject go = GameObject.Instantiate (Singletons.UiPrefabLookup().GetBoardPrefabByName ("Board Stream Controls"), parent);
		go.GetComponent<BoardStreamControlBindings> ().Setup (FindBoardRoot(currentBoard));
		go.transform.localEulerAngles = Vector3.up * 180;
		return go; 
	} 
	
	
	public static GameObject LeftRightBottomMenu (Board currentBoard, bool isVR, BoardPiece currentPiece, Transform parent)
	{
		GameObject go = GameObject.Instantiate (Singletons.UiPrefabLookup().GetBoardPrefabByName ("Board Grab Handles"), parent);
		// Grab handles are set up from their own piece's IsHovered state, not from the board id.
		go.GetComponent<BoardGrabHandleBindings>().Setup (currentPiece.IsHovered);
		go.transform.localEulerAngles = Vector3.up * 180;
		return go;
	}
	
	
	//BoardCreationData functions
	
	public static BoardCreationData EmptyBoard ()
	{
		// Four separate lists, new on each call, because presets Add to each side; one shared list
		// would put every piece on all four sides, and reused lists would stack pieces from
		// earlier presets.
		List<BoardPrefabAndMenuCreationData> emptyData = new List<BoardPrefabAndMenuCreationData> ();
		List<BoardPrefabAndMenuCreationData> emptyBottomData = new List<BoardPrefabAndMenuCreationData> ();
		List<BoardPrefabAndMenuCreationData> emptySideData = new List<BoardPrefabAndMenuCreationData> ();
		List<BoardPrefabAndMenuCreationData> emptyBottomNoCreateControlData = new List<BoardPrefabAndMenuCreationData> ();
		
		// Backing, fitters and corners default to the standard assets, so presets override only
		// what differs.
		BoardCreationData emptyCreateData = new BoardCreationData ()
		{
			TopSidePrefabs = emptyData,
			BottomSidePrefabs = emptyBottomData,
			LeftSidePrefabs = emptySideData,
			RightSidePrefabs = emptyBottomNoCreateControlData,
			BoardBackingPrefab = Singletons.WellKnownBoardAssets().BoardBacking,

			TopFitterPrefab = Singletons.WellKnownBoardAssets().FitterCube,
			BottomFitterPrefab = Singletons.WellKnownBoardAssets().FitterCube,
			LeftFitterPrefab = Singletons.WellKnownBoardAssets().FitterCube,
			RightFitterPrefab = Singletons.WellKnownBoardAssets().FitterCube,
				
			TopLeftCornerPrefab = Singletons.WellKnownBoardAssets().TopLeft,
			TopRightCornerPrefab = Singletons.WellKnownBoardAssets().TopRight,
			BottomLeftCornerPrefab = Singletons.WellKnownBoardAssets().BottomLeft,
			BottomRightCornerPrefab = Singletons.WellKnownBoardAssets().BottomRight,
		};
		
		return emptyCreateData;
	}
	
	public static BoardCreationData VideoBoard ()
	{
		// Starting from EmptyBoard keeps the standard FitterCube on top, left and right.
		BoardCreationData videoBoardData = EmptyBoard ();
		
		// The large bottom corners go with the VideoBoardBottom piece and LargeFitterCube set
		// below; PdfBoard and StreamBoard use the same combination.
		videoBoardData.BottomLeftCornerPrefab = Singletons.WellKnownBoardAssets().BottomLeftLarge;
		videoBoardData.BottomRightCornerPrefab = Singletons.WellKnownBoardAssets().BottomRightLarge;
		
		// The top side gets one SmallBoardPiece whose menu is built by TopBarMenu.
		videoBoardData.TopSidePrefabs.Add (new BoardPrefabAndMenuCreationData () {
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece),
			MVMContainerInformation = TopBarMenu
		});
		
		// The bottom side gets one VideoBoardBottom piece carrying the video controls.
		videoBoardData.BottomSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().VideoBoardBottom),
			MVMContainerInformation = SetupVideoBoardMenu
			
		});
		
		videoBoardData.BottomFitterPrefab = Singletons.WellKnownBoardAssets().LargeFitterCube;
		
		// Left and right each get a SmallBoardPiece with BottomHandle as second prefab and grab
		// handles as menu.
		videoBoardData.LeftSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		videoBoardData.RightSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		return videoBoardData;
	}
	
	public static BoardCreationData WhiteboardImageboardStreamboardUsersboard ()
	{
		// Standard layout: keeps EmptyBoard's corners and fitters, puts grab handles on bottom,
		// left and right, and uses the top bar as its only control menu.
		BoardCreationData standardBoardCreationData = EmptyBoard ();
		
		standardBoardCreationData.TopSidePrefabs.Add (new BoardPrefabAndMenuCreationData () {
			Prefabs = Singletons.WellKnownBoardAssets().SmallBoardPiece.ToBoardPrefabs(),
			MVMContainerInformation = TopBarMenu
		});
		
		standardBoardCreationData.BottomSidePrefabs.Add (new BoardPrefabAndMenuCreationData () {
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle ),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		standardBoardCreationData.LeftSidePrefabs.Add (new BoardPrefabAndMenuCreationData () {
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		
		standardBoardCreationData.RightSidePrefabs.Add (new BoardPrefabAndMenuCreationData () {
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece , Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		return standardBoardCreationData;
	}
	
	public static BoardCreationData PdfBoard ()
	{
		// Same layout as VideoBoard; only the bottom bar's menu differs.
		BoardCreationData pdfBoardData = EmptyBoard ();
		
		pdfBoardData.BottomLeftCornerPrefab = Singletons.WellKnownBoardAssets().BottomLeftLarge;
		pdfBoardData.BottomRightCornerPrefab = Singletons.WellKnownBoardAssets().BottomRightLarge;
		
		pdfBoardData.TopSidePrefabs.Add (new BoardPrefabAndMenuCreationData () {
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece),
			MVMContainerInformation = TopBarMenu
		});
		
		// The bottom bar uses SetupPDFBoardMenu, so it shows PDF controls bound to the board root.
		pdfBoardData.BottomSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().VideoBoardBottom),
			MVMContainerInformation = SetupPDFBoardMenu
		});
		
		pdfBoardData.BottomFitterPrefab = Singletons.WellKnownBoardAssets().LargeFitterCube;
		
		pdfBoardData.LeftSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		pdfBoardData.RightSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		return pdfBoardData;
	}

	public static BoardCreationData StreamBoard ()
	{
		// Same layout as VideoBoard except that the bottom menu is SetupStreamBoardMenu; the local
		// variable keeps the name videoBoardData.
		BoardCreationData videoBoardData = EmptyBoard ();
		
		videoBoardData.BottomLeftCornerPrefab = Singletons.WellKnownBoardAssets().BottomLeftLarge;
		videoBoardData.BottomRightCornerPrefab = Singletons.WellKnownBoardAssets().BottomRightLarge;
		
		videoBoardData.TopSidePrefabs.Add (new BoardPrefabAndMenuCreationData () {
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece),
			MVMContainerInformation = TopBarMenu
		});
		
		videoBoardData.BottomSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().VideoBoardBottom),
			MVMContainerInformation = SetupStreamBoardMenu
		});
		
		videoBoardData.BottomFitterPrefab = Singletons.WellKnownBoardAssets().LargeFitterCube;
		
		videoBoardData.LeftSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		videoBoardData.RightSidePrefabs.Add (new BoardPrefabAndMenuCreationData ()
		{
			Prefabs = new BoardDefaultHoverPrefabs (Singletons.WellKnownBoardAssets().SmallBoardPiece, Singletons.WellKnownBoardAssets().BottomHandle),
			MVMContainerInformation = LeftRightBottomMenu
		});
		
		return videoBoardData;
	}
}
