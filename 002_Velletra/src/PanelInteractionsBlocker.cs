/*
 * Component that takes UI input on its object and does nothing with it. For Unity's event system
 * it implements the select, click, pointer down/up and drag handlers with empty bodies. An event
 * goes to the nearest object up the hierarchy that handles it, so these stop it here instead of
 * reaching parents. For the app's own input system it accepts all pointing and every button except
 * grip, d-pad touch, d-pad press and keyboard keys, and reacts to none of them.
 */
using UnityEngine.EventSystems;
using UnityEngine;

public class PanelInteractionsBlocker : MonoBehaviour, IUiInputReceiver, ISelectHandler, IPointerClickHandler, IPointerDownHandler,
	IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler, IInitializePotentialDragHandler
{
	public void ReceivePointing(IContextAccessor c, PointingState state)
	{
	}

	public bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
	{
		// Grip, d-pad touch, d-pad press and keyboard key buttons are refused; all other buttons
		// are accepted and then ignored by the empty begin and end handlers.
		return !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.Grip) &&
		       !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch) &&
		       !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadPress) &&
		       !button.Button.IsKeyCode;
	}

	public void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
	{
	}

	public void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
	{
	}

	public bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
	{
		// Uses the same refused button set as ReceiveInteractionAllowed; keep the two in step when
		// changing either.
		return !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.Grip) &&
		       !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadTouch) &&
		       !button.Button.IsKey(ButtonPressIdentifier.PressableButtons.DPadPress) &&
		       !button.Button.IsKeyCode;
	}

	public void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
	{
	}

	public bool ReceivePointingAllowed(IContextAccessor context, PointingState state)
	{
		return true;
	}

	public void ReceivePointingBegin(IContextAccessor context, PointingState state)
	{
	}

	public void ReceivePointingEnd(IContextAccessor context, PointingState state)
	{
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public string GetContextName()
	{
		return name;
	}

	public bool DependentOnInteractionPermissions => false;

	public int PriorityLevel => 0;

	/// <summary>
	/// The cursor override carries a null texture.
	/// </summary>
	public CursorData OverridingCursor => new CursorData((Texture2D) null);

	public void OnSelect(BaseEventData eventData)
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnDrag(PointerEventData eventData)
	{
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
	}

	public void OnEndDrag(PointerEventData eventData)
	{
	}

	public void OnInitializePotentialDrag(PointerEventData eventData)
	{
	}
}
