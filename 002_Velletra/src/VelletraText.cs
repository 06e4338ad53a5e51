/*
 * Sets a TextMeshPro text from a white-label string lookup, a bound string setting, or both. Start
 * fills in the white-label text first, then subscribes to the setting and applies its value, so a
 * bound setting replaces the lookup text. Having neither source throws.
 */
using System.Collections.Generic;
using static Velletra.UI.Content.SpatialUi_Base;
using TMPro;
using UnityEngine;
using Velletra.EngineConnector;

[RequireComponent(typeof(TMP_Text))]
public class VelletraText : MonoBehaviour
{
	public Velletra.UI.MenuBindingsAttachment SrcBindings;
	public string TextSetting;
	[Header("OR use a static White Label lookup:")]
	public string WhiteLabelElementId;

	protected void Start()
	{
		if (!Application.isPlaying)
			return;

		if (SrcBindings == null && string.IsNullOrWhiteSpace(WhiteLabelElementId))
			throw new KeyNotFoundException($"Null src bindings and no white label on {gameObject}");

		//SrcBindings is probably null on SpatialUi_Prefab base, so set these before OUR null checkk
		if (!string.IsNullOrWhiteSpace(WhiteLabelElementId))
			GetComponent<TMP_Text>().text = CustomDataTable.GetUiElementString(WhiteLabelElementId);

		if (SrcBindings != null)
		{
			// With SrcBindings set, TextSetting must name an existing string setting; a missing
			// key throws.
			if (!SrcBindings.strings.ContainsKey(TextSetting))
				throw new KeyNotFoundException(
					$"Could not find key {TextSetting} in {SrcBindings}'s strings (on object {name})");

			SrcBindings.strings[TextSetting].ChangedEvent += OnChangedEvent;
			OnChangedEvent(SrcBindings.strings[TextSetting].Value, "");
		}

	}

	private void Update()
	{

	}

	private void OnChangedEvent(string newvalue, string oldvalue)
	{
		// Every value passes through CleanupStupidTMPTextInfiniteLoopText before display.
		GetComponent<TMP_Text>().text = newvalue.CleanupStupidTMPTextInfiniteLoopText();
	}

	private void OnDestroy()
	{
		// Unsubscribes under the same checks, so a key missing at destroy time is skipped instead
		// of throwing.
		if (SrcBindings != null && SrcBindings.strings.ContainsKey(TextSetting))
			SrcBindings.strings[TextSetting].ChangedEvent -= OnChangedEvent;
	}
}
