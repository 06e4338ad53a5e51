/*
 * Holds the process-wide prefab-bounds cache and the Default/Hover sub-pieces of a board piece.
 * After Initialize, each sub-piece makes itself its parent's active sub-piece when IsHovered
 * changes to its state. Each active-sub-piece change shows the new child, hides the old one and
 * reapplies the board's current size.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;


public static class PrefabBoundAccessor
{
	/// <summary>
	/// Static, so it is shared by every board; keys are piece Ids or Id_Type strings.
	/// </summary>
	public static Dictionary<string, Bounds> Bounds = new Dictionary<string, Bounds>();
}

public class BoardSubPiece : MonoBehaviour
{
	public enum SubPieceType
	{
		Default,
		Hover
	}


	public SubPieceType Type;

	BoardPiece parent;


	public Bounds Bounds
	{
		get
		{
			var comps = GetComponentsInChildren<BoardSubPiece>(true);

			if (comps != null && PrefabBoundAccessor.Bounds.ContainsKey($"{parent.Id}_{Type}"))
			{
				return PrefabBoundAccessor.Bounds[$"{parent.Id}_{Type}"];
			}
			else
			{
				
				return PrefabBoundAccessor.Bounds[parent.Id];
			}
		}
	}

	public void Initialize(BoardPiece pieceParent)
	{
		parent = pieceParent;
		parent.IsHovered.ChangedEvent += IsSelectedOnChangedEvent;
		parent.ActiveSubPiece.ChangedEvent += ActiveSubPieceOnChangedEvent;
	}



	void IsSelectedOnChangedEvent(bool newValue, bool oldValue)
	{
		switch (Type)
		{
			case SubPieceType.Default:
				if (!newValue)
					parent.ActiveSubPiece.Value = this;
				break;
			case SubPieceType.Hover:
				if (newValue)
					parent.ActiveSubPiece.Value = this;
				break;
			default:
				throw new ArgumentOutOfRangeException();
		}
	}

	/// <summary>
	/// Both sub-pieces subscribe, so this runs twice per change, and the repeated SetActive calls
	/// give the same result.
	/// </summary>
	void ActiveSubPieceOnChangedEvent(BoardSubPiece newValue, BoardSubPiece oldValue)
	{
		newValue.gameObject.SetActive(true);
		oldValue?.gameObject.SetActive(false);

		if (parent.Owner.CurrentSize != null)
			parent.Owner.SetSize(parent.Owner.CurrentSize.Value);
	}

	void OnDestroy()
	{
		parent.IsHovered.ChangedEvent -= IsSelectedOnChangedEvent;
		parent.ActiveSubPiece.ChangedEvent -= ActiveSubPieceOnChangedEvent;
	}
}
