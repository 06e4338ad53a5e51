/*
 * Extends TextMeshPro's input field with a two-way binding to a string setting, VR keyboard
 * handling, cursor feedback and scrollbar auto-hiding. External setting changes are copied in only
 * while the field is unfocused. User edits are written back either on each change or only when
 * editing ends. Selecting the field from a VR pointer opens a spatial keyboard, which deselect or
 * disable closes again. Pointer enter flags the pointing context's cursor as over text input, and
 * exit, disable and destroy clear that flag.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI;
using Velletra.UI.Content;
using static Velletra.UI.Content.SpatialUi_Base;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class VelletraInputField : TMP_InputField
{
	[Tooltip("Shift+enter for new line and enter to submit.")]
	public bool AllowAutomaticFocusFromTabbing = true;
	[Tooltip("During OnSelect: single click places cursor, tabbing selects all")]
	public bool ForceOnlyTabbingToSelectAll;

	/// <summary>
	/// When true, the binding is written only from OnEndEdit; when false, each change made while
	/// focused is written at once.
	/// </summary>
	public bool TriggerBindingOnyOnFinishEditing;
	public MenuBindingsAttachment SrcBindings;

	public string ValueSetting;

	/// <summary>
	/// Both characters are stripped from the text after every edit by ValueChanged.
	/// </summary>
	private static readonly string Cr = $"{(char) 0x0D}";
	private static readonly string TMPSubmitLineChar = $"{(char) 0x0B}";

	private float oldScrollBarSize;
	private CanvasGroup scrollBarCanvasGroup;
	/// <summary>
	/// Set while a spatial keyboard is open for this field; it also stops a second one from
	/// opening.
	/// </summary>
	private IContextAccessor spatialKeyboardContext;
	/// <summary>
	/// The context whose cursor was flagged as over text input, kept so the flag can be cleared
	/// later.
	/// </summary>
	private IContextAccessor cursorContext;

	protected override void Start()
	{
		base.Start();

		if (!Application.isPlaying)
			return;

		// Touch devices keep the soft keyboard and mobile input; all other devices hide them.
		if (DeviceInfo.Info.HasTouch)
		{
			shouldHideMobileInput = false;
			shouldHideSoftKeyboard = false;
		}
		else
		{
			shouldHideMobileInput = true;
			shouldHideSoftKeyboard = true;
		}

		onEndEdit.AddListener(OnEndEdit);
		onValueChanged.AddListener(ValueChanged);

		if (verticalScrollbar != null)
			verticalScrollbar.handleRect.GetComponent<Image>().enabled = verticalScrollbar.size < 1f;

		if (SrcBindings != null && ValueSetting != null)
		{
			if (!SrcBindings.changeableStrings.ContainsKey(ValueSetting))
				throw new KeyNotFoundException(
					$"Could not find key {ValueSetting} in {SrcBindings}'s changeableStrings");

			SrcBindings.changeableStrings[ValueSetting].ChangedEvent += OnChangedEvent;
			// The empty old value passed here is unused by the handler.
			OnChangedEvent(SrcBindings.changeableStrings[ValueSetting].Value, "");
		}

		// Turns off select-all on focus until TabSelect turns it back on.
		if (ForceOnlyTabbingToSelectAll)
			SetTabAndSingleClickSelection(false);

		if (verticalScrollbar != null)
		{
			oldScrollBarSize = verticalScrollbar.size;
			// The added CanvasGroup lets Update fade the whole scrollbar rather than just its
			// handle.
			scrollBarCanvasGroup = verticalScrollbar.gameObject.AddComponent<CanvasGroup>();
		}
	}

	private void Update()
	{
		HandleAutohideScrollbarVisibility();
	}

	private void HandleAutohideScrollbarVisibility()
	{
		// Acts only when the size changed since the last check: size 1 means everything fits and
		// makes the scrollbar invisible, while any smaller size makes it fully visible.
		if (!verticalScrollbar.NullOrDestroyed() && !scrollBarCanvasGroup.NullOrDestroyed() &&
		    !Mathf.Approximately(oldScrollBarSize, verticalScrollbar.size))
		{
			oldScrollBarSize = verticalScrollbar.size;
			scrollBarCanvasGroup.alpha = verticalScrollbar.size < 1f ? 1f : 0f;
		}
	}

	public void ClearText()
	{
		text = "";
	}

	private void OnEndEdit(string newValue)
	{
		// Writes the field's whole text, not the passed value, to the bound setting.
		if (TriggerBindingOnyOnFinishEditing)
			SrcBindings.changeableStrings[ValueSetting].Value = text;
	}

	public override void OnSubmit(BaseEventData eventData)
	{
		base.OnSubmit(eventData);
		// Clearing the selection deselects the field after submit, which runs OnDeselect and
		// closes any spatial keyboard.
		EventSystem.current.SetSelectedGameObject(null);
	}

	private void OnChangedEvent(string newValue, string oldValue)
	{
		// Ignored while focused so an external update can't overwrite what the user is typing.
		if (!isFocused)
			text = newValue;
	}

	private void ValueChanged(string newVal)
	{
		// SetTextWithoutNotify strips both characters without raising onValueChanged again, so
		// this handler does not run a second time.
		SetTextWithoutNotify(text.Replace(Cr, string.Empty).Replace(TMPSubmitLineChar, string.Empty));

		//Ignore input field setting on user input
		if (!TriggerBindingOnyOnFinishEditing && isFocused && SrcBindings != null && ValueSetting != null)
			SrcBindings.changeableStrings[ValueSetting].Value = text;

		if (multiLine)
			if (verticalScrollbar != null)
			{
				verticalScrollbar.handleRect.GetComponent<Image>().enabled = verticalScrollbar.size < 1f;
				// When everything fits again, the scroll position returns to 0.
				if (verticalScrollbar.size == 1f)
					verticalScrollbar.value = 0;
			}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (!Application.isPlaying)
			return;

		if (SrcBindings != null && ValueSetting != null)
		{
			onEndEdit.RemoveListener(OnEndEdit);
			onValueChanged.RemoveListener(ValueChanged);
			SrcBindings.changeableStrings[ValueSetting].ChangedEvent -= OnChangedEvent;
		}

		if (cursorContext != null)
		{
			cursorContext.Get<CursorSetter>().overTextInput.Value = false;
			cursorContext = null;
		}
	}

	public override void OnSelect(BaseEventData eventData)
	{
		HandleSpatialKeyboardVisibility(eventData);
		base.OnSelect(eventData);
	}

	public override void OnBeginDrag(PointerEventData eventData)
	{
		HandleDraggingFromLastCharacter();
		base.OnBeginDrag(eventData);
	}

	private void HandleDraggingFromLastCharacter()
	{
		//So that you don't lose the end character when dragging (floating point error?)
		if (caretPosition == text.Length) MoveTextEnd(false);
	}

	private void HandleSpatialKeyboardVisibility(BaseEventData eventData)
	{
		if (readOnly || spatialKeyboardContext != null)
			return;

		spatialKeyboardContext = (eventData as VelletraPointerEvent)?.Context;

		// Only a pointer event from a VR context opens the spatial keyboard; any other selection
		// leaves the context null.
		if (!(spatialKeyboardContext?.IsVr() ?? false))
			spatialKeyboardContext = null;

		if (spatialKeyboardContext != null)
		{
			ActivateInputField();

			var prefabToUse = "Spatial Keyboard ASCII";

			// Integer and decimal fields get the numpad prefab; every other content type gets the
			// ASCII one.
			if (contentType == ContentType.IntegerNumber || contentType == ContentType.DecimalNumber)
				prefabToUse = "Spatial Keyboard Numpad";

			if (spatialKeyboardContext.IsVr())
			{
				MenuManager.OpenKeyboard(Singletons.UiPrefabLookup().GetUiPrefabByName(prefabToUse));
			}
		}
	}

	public override void OnPointerClick(PointerEventData eventData)
	{
		// A triple click selects all text; events that aren't VelletraPointerEvent give null here
		// and skip this.
		if ((eventData as VelletraPointerEvent)?.clickCount == 3)
			ForceSelectAllText();

		base.OnPointerClick(eventData);
	}

	public override void OnPointerEnter(PointerEventData eventData)
	{
		base.OnPointerEnter(eventData);
		var cavrnEvent = eventData as VelletraPointerEvent;
		// Assumes the event is a VelletraPointerEvent; any other event type gives a null cast here.
		if (cavrnEvent.Context.Get<CursorSetter>() != null)
		{
			cursorContext = cavrnEvent.Context;
			cursorContext.Get<CursorSetter>().overTextInput.Value = true;
		}
	}

	public override void OnPointerExit(PointerEventData eventData)
	{
		base.OnPointerExit(eventData);
		if (cursorContext != null)
		{
			cursorContext.Get<CursorSetter>().overTextInput.Value = false;
			cursorContext = null;
		}
	}

	protected override void OnDisable()
	{
		TryCloseSpatialKeyboard();

		if (cursorContext != null)
		{
			cursorContext.Get<CursorSetter>().overTextInput.Value = false;
			cursorContext = null;
		}

		base.OnDisable();
	}

	public override void OnDeselect(BaseEventData eventData)
	{
		// A deselect without event data is ignored, so the keyboard stays open and the selection
		// mode is unchanged.
		if (eventData == null)
			return;

		TryCloseSpatialKeyboard();
		// Restores the click mode, so the next click places the cursor instead of selecting all.
		SetTabAndSingleClickSelection(false);
		base.OnDeselect(eventData);
	}

	private void SetTabAndSingleClickSelection(bool state)
	{
		// Has no effect unless ForceOnlyTabbingToSelectAll is set, so the inspector's
		// select-all-on-focus setting otherwise stays as configured.
		if (ForceOnlyTabbingToSelectAll)
			m_OnFocusSelectAll = state;
	}

	private void TryCloseSpatialKeyboard()
	{
		if (spatialKeyboardContext != null)
		{
			MenuManager.CloseKeyboard();
			spatialKeyboardContext = null;
		}
	}

	private void ForceSelectAllText()
	{
		SelectAll();
		ForceLabelUpdate();
	}

	public void TabSelect()
	{
		// Call before focusing the field by tabbing, so that focusing selects all text.
		SetTabAndSingleClickSelection(true);
	}
}
