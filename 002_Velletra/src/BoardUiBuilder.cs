/*
 * Builds the piece's UI through InitializeUI when the live journal initializes this object.
 */
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using UnityEngine;

public class BoardUiBuilder : MonoBehaviour, ILiveJournalInitializable
{
	public void Initialize(PropertyId rootId)
	{
		GetComponent<BoardPiece>().InitializeUI();
	}
}
