/*
 * Feeds a bound string setting into the UiTooltipHandler on the same object. Start applies the
 * current value and subscribes, so later changes also reach a tooltip that is already open.
 */
using System.Collections.Generic;
using static Velletra.UI.Content.SpatialUi_Base;
using UnityEngine;
using UnityEngine.EventSystems;
using Velletra.EngineConnector;
using Velletra.UI;

[RequireComponent(typeof(UiTooltipHandler))]
public class VelletraUiTooltipBindings : MonoBehaviour
{
	public MenuBindingsAttachment SrcBindings;
	public string TextSetting;

	protected void Start()
	{
		if (!Application.isPlaying)
			return;

		// SrcBindings is required here; unlike VelletraText, nothing here checks it for null.
		if (!SrcBindings.strings.ContainsKey(TextSetting))
			throw new KeyNotFoundException($"Could not find key {TextSetting} in {SrcBindings}'s strings");

		SrcBindings.strings[TextSetting].ChangedEvent += OnChangedEvent;
		OnChangedEvent(SrcBindings.strings[TextSetting].Value, "");
	}

	private void OnChangedEvent(string newvalue, string oldvalue)
	{
		// Goes through the Tooltip setter, so an open tooltip changes its text too.
		GetComponent<UiTooltipHandler>().Tooltip = newvalue;
	}

	private void OnDestroy()
	{
		SrcBindings.strings[TextSetting].ChangedEvent -= OnChangedEvent;
	}
}
