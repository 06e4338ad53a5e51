/*
 * ScrollRect that keeps the vertical scrollbar handle at least MinScrollbarSize and only lets
 * content be dragged on touch devices.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VelletraScrollRect : ScrollRect
{
	public float MinScrollbarSize = .2f;

	protected override void LateUpdate()
	{
		base.LateUpdate();
		// The base recomputes the size in both LateUpdate and Rebuild, so the minimum is reapplied
		// after each: content five times the view gives 0.2 as is, and content ten times the view
		// gives 0.1, raised to 0.2.
		if (verticalScrollbar)
			verticalScrollbar.size = Mathf.Max(verticalScrollbar.size, MinScrollbarSize);
	}

	public override void Rebuild(CanvasUpdate executing)
	{
		base.Rebuild(executing);
		if (verticalScrollbar)
			verticalScrollbar.size = Mathf.Max(verticalScrollbar.size, MinScrollbarSize);
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		// Without touch, drags on the content are dropped and the content is not moved by
		// dragging.
		if (DeviceInfo.Info.HasTouch)
			base.OnBeginDrag(eventData);
	}

	public override void OnDrag(PointerEventData eventData)
	{
		if (DeviceInfo.Info.HasTouch)
			base.OnDrag(eventData);
	}

	public override void OnEndDrag(PointerEventData eventData)
	{
		if (DeviceInfo.Info.HasTouch)
			base.OnEndDrag(eventData);
	}
}
