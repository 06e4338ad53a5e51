/*
 * Drives a Selectable's interactable flag from a named bool setting, optionally inverted; Start
 * binds and applies the value, and OnDestroy unbinds.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI;
using UnityEngine;
using UnityEngine.UI;

public class UiInteractableHandler : MonoBehaviour
{
	public MenuBindingsAttachment SrcBindings;
	public string InteractableSetting;
	public bool Inverse;
	private IReadonlySetting<bool> interact;

	/// <summary>
	/// Reads the bound setting, so it only works after Start has run; UiTooltipHandler reads it to
	/// choose between its two tooltips.
	/// </summary>
	public bool Value => interact.Value;

	private void Start()
	{
		if (!SrcBindings.bools.ContainsKey(InteractableSetting))
			throw new System.Collections.Generic.KeyNotFoundException(
				$"Could not find key {InteractableSetting} in {SrcBindings}'s bools");

		interact = SrcBindings.bools[InteractableSetting];
		// With Inverse set, true in the binding makes the control non-interactable.
		if (Inverse)
			this.interact = interact.Inverse();

		interact.ChangedEvent += InteractOnChangedEvent;
		// Applies the current value at once instead of waiting for the first change.
		InteractOnChangedEvent(interact.Value, interact.Value);
	}

	private void InteractOnChangedEvent(bool newvalue, bool oldvalue)
	{
		GetComponent<UnityEngine.UI.Selectable>().interactable = newvalue;
	}

	private void OnDestroy()
	{
		if (interact != null) interact.ChangedEvent -= InteractOnChangedEvent;
	}
}
