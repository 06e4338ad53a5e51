/*
 * Builds the stream board prefab from three surfaces added in order (backing, display, writing),
 * then always adds a status overlay whose text reports when the device has no stream sources. The
 * frame comes from the StreamBoard preset, sized and tilted like the other boards.
 */
using TMPro;
using UnityEngine;
using Velletra.UI.Content.Boards;

using Material = UnityEngine.Material;

public class StreamBoard : GenericBoard {
	public override GameObject BuildPrefab ()
	{
		BoardTypeDisplayName = "streamBoard";
		
		Surfaces.Add (new BoardBackingSurface ());
		Surfaces.Add (new StreamBoardDisplaySurface ());
		Surfaces.Add (new StreamBoardWritingSurface ());
		GameObject prefab = base.BuildPrefab ();

		BoardStatusSurface statusSurface = new BoardStatusSurface ();
		// The overlay is parented under the prefab's first child, keeping its local placement.
		statusSurface.Root.transform.SetParent(prefab.transform.GetChild(0), false);
		if (!DeviceInfo.Info.HasStreamSources)
		{
			statusSurface.OverlayText.text = "Cannot send stream from this device";
		}
		else
		{
			statusSurface.OverlayText.text = "";
		}
		// StreamBoardDisplaySurface added the StreamBoardUiController; the search includes
		// inactive children, and without that surface this lookup returns null and the assignment
		// throws.
		prefab.GetComponentInChildren<StreamBoardUiController>(true).StreamOverlayText = statusSurface.OverlayText;
		
		return prefab;
	}

	protected override GameObject BuildBoardFrame ()
	{
		BoardFactory fact = new BoardFactory ();
		Board board = fact.CreateBoard (PredefinedBoards.StreamBoard ());
		board.SetSize (new Vector2 (BoardWidth, BoardHeight));
		GameObject go = board.gameObject;
		go.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		return go;
	}
}
