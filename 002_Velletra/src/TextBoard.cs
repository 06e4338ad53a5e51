/*
 * A text board that uses the standard preset frame and overrides only its width to a fixed 4:3
 * ratio of the default height.
 */
using TMPro;
using UnityEngine;
using Velletra.UI.Content.Boards;
using Velletra.Comm.Prop;
using Velletra.PropertyImplementations;

using Material = UnityEngine.Material;

public class TextBoard : GenericBoard {

	static float textBoardAspectRatio = (800f / 600f);

	public override float BoardWidth
	{
		get
		{
			// Width is defaultHeight times 800/600; for example, a default height of 1.5 gives a
			// width of 2.0.
			return defaultHeight * textBoardAspectRatio;
		}
	}
	
	public override GameObject BuildPrefab ()
	{
		BoardTypeDisplayName = "TextBoard";
		
		return base.BuildPrefab ();
	}
	
	protected override GameObject BuildBoardFrame ()
	{
		BoardFactory fact = new BoardFactory ();
		Board board = fact.CreateBoard (PredefinedBoards.WhiteboardImageboardStreamboardUsersboard ());
		board.SetSize (new Vector2 (BoardWidth, BoardHeight));
		GameObject go = board.gameObject;
		go.transform.localRotation = Quaternion.Euler(-90, 0, 0);
		return go;
	}
}
