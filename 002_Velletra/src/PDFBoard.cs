/*
 * Builds the PDF board prefab: it adds the display and writing surfaces before the base build, and
 * on devices without PDF support overlays a black notice. Its frame comes from the PdfBoard
 * preset, sized to the board dimensions and tilted.
 */
using TMPro;
using UnityEngine;
using Velletra.UI.Content.Boards;
using Velletra.Comm.Prop;
using Velletra.PropertyImplementations;
using Velletra.EngineConnector;
using Material = UnityEngine.Material;

public class PDFBoard : GenericBoard {
	public override GameObject BuildPrefab ()
	{
		BoardTypeDisplayName = "PDFBoard";

		Surfaces.Add (new PDFBoardDisplaySurface ());
		Surfaces.Add (new PDFBoardWritingSurface ());

		GameObject prefab = base.BuildPrefab ();

		if (!DeviceInfo.Info.HasPdfSupport) {
			BoardStatusSurface statusSurface = new BoardStatusSurface ();
			// The notice is parented under the prefab's first child, keeping its local placement
			// rather than its world position.
			statusSurface.Root.transform.SetParent (prefab.transform.GetChild (0), false);
			statusSurface.OverlayText.color = Color.black;
			statusSurface.OverlayText.text = "PDFs are not supported on this platform.";
		}
		return prefab;
	}
	
	protected override GameObject BuildBoardFrame ()
	{
		BoardFactory fact = new BoardFactory ();
		Board board = fact.CreateBoard (PredefinedBoards.PdfBoard ());
		board.SetSize (new Vector2 (BoardWidth, BoardHeight));
		GameObject go = board.gameObject;
		go.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		return go;
	}
}
