/*
 * Keeps a UI Graphic's color equal to a named color setting from a MenuBindingsAttachment. Start
 * subscribes to the setting's change event and applies its current value at once, and OnDestroy
 * removes the subscription under the same guards.
 */
using Velletra.Base.Settings;
using Velletra.UI;
using UnityEngine;
using UnityEngine.UI;

public class UiColorBinding : MonoBehaviour
{
	public MenuBindingsAttachment SrcBindings;
	public string ColorBinding;

	void Start()
	{
		if (SrcBindings != null && !string.IsNullOrEmpty(ColorBinding))
		{
			// A missing key throws, but a null SrcBindings or an empty key just leaves the color
			// as it is.
			if (!SrcBindings.colors.ContainsKey(ColorBinding))
				throw new System.Collections.Generic.KeyNotFoundException(
					$"Could not find key {ColorBinding} in {SrcBindings}'s colors");

			SrcBindings.colors[ColorBinding].ChangedEvent += OnChangedEvent;
			// The old value passed here is unused by the handler.
			OnChangedEvent(SrcBindings.colors[ColorBinding].Value, Color.black);
		}
	}

	private void OnChangedEvent(Color newvalue, Color oldvalue)
	{
		GetComponent<Graphic>().color = newvalue;
	}

	private void OnDestroy()
	{
		if (SrcBindings != null && !string.IsNullOrEmpty(ColorBinding) && SrcBindings.colors.ContainsKey(ColorBinding))
			SrcBindings.colors[ColorBinding].ChangedEvent -= OnChangedEvent;
	}
}
