/*
 * Shows a hover tooltip for a UI element after a short delay. Pointer enter marks the pointer as
 * over the element and schedules a coroutine through the shared scheduler. After 0.2 seconds the
 * coroutine opens the tooltip only if the pointer is still there. The tooltip is a Setting<string>
 * handed to the opening context's ITooltipPlacer, and that context is kept so the tooltip can be
 * removed from it on exit, disable or destroy.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using static Velletra.UI.Content.SpatialUi_Base;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using TMPro;

public class UiTooltipHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
	[SerializeField] private string tooltip;
	[SerializeField] private string disabledTooltip;
	
	[Space]

	[SerializeField] private TextMeshProUGUI textSourceTooltip;

	public string Tooltip
	{
		get => tooltip;
		set
		{
			tooltip = value;
			// Writing the live setting changes the text of a tooltip that is already shown.
			if (currTooltip != null)
				currTooltip.Value = value;
		}
	}
	
	private bool pointerOverMe;
	private Coroutine delayedOpenRoutine;
	
	private IContextAccessor tooltipOpeningContext;
	private ISetting<string> currTooltip;

	public void OnPointerEnter(PointerEventData eventData)
	{
		pointerOverMe =  true;
		// Assumes a VelletraPointerEvent; the direct cast throws for any other event type.
		delayedOpenRoutine = Singletons.Scheduler().ExecCoRoutine(DelayedOpenRoutine(((VelletraPointerEvent) eventData).Context));
	}

	private IEnumerator DelayedOpenRoutine(IContextAccessor ctx)
	{
		// Leaving before the 0.2 s pass clears pointerOverMe, so a quick pass over the element
		// opens nothing.
		yield return new WaitForSeconds(0.2f);
		
		if (pointerOverMe)
			OpenTooltip(ctx);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		pointerOverMe = false;
		TryCloseTooltip();
	}

	private void OnDestroy()
	{
		TryCloseTooltip();
	}
	
	private void OnDisable()
	{
		TryCloseTooltip();
	}

	private void OpenTooltip(IContextAccessor context)
	{
		if (Velletra.EngineConnector.HelperFunctions.NullOrDestroyed(this)) return;
		
		// One tooltip per handler; an open request while one is shown does nothing.
		if (currTooltip == null)
		{
			// With no UiInteractableHandler on this object or above it, the element counts as
			// interactable.
			var isInteractable = Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<UiInteractableHandler>(gameObject)?.Value ?? true;
			
			string useTxt;
			// When the source text is cut off, its full text is shown instead of either configured
			// tooltip.
			if (textSourceTooltip?.isTextOverflowing ?? false)
			{
				useTxt = textSourceTooltip.text.CleanupStupidTMPTextInfiniteLoopText();
			}
			else
			{
				useTxt = isInteractable ? tooltip : disabledTooltip;
			}

			// An empty choice opens nothing, for example a disabled control with no
			// disabledTooltip set.
			if (string.IsNullOrEmpty(useTxt))
				return;
			
			currTooltip = new Setting<string>(useTxt);
			tooltipOpeningContext = context;
			tooltipOpeningContext.Get<ITooltipPlacer>().PlaceTooltip(currTooltip);
		}
	}

	private void TryCloseTooltip()
	{
		//The scheduler object can be destroyed the moment you close vr prompt, even when close is called from the scheduler itself...
		//Need to do this to stop errors involving close coroutines being called if we close during that coroutine
		if (delayedOpenRoutine != null && !Singletons.Scheduler().NullOrDestroyed())
			Singletons.Scheduler()?.CancelCoRoutine(delayedOpenRoutine);
		
		if (currTooltip != null)
		{
			// Removes the tooltip from the context that opened it, not from the exit event's
			// context.
			tooltipOpeningContext?.Get<ITooltipPlacer>().TryRemoveTooltip(currTooltip);
			tooltipOpeningContext = null;
			currTooltip = null;
		}
	}
}
