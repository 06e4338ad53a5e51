/*
 * Extends the TextMeshPro dropdown so that its options and its selection mirror two bound sources:
 * a notifying list of options and a string setting that holds the selected option's Id. Start
 * resolves any source that InternalSetup left null from the binding attachment, subscribes to list
 * changes and builds the option labels. Each burst of list events collapses into one rebuild a
 * frame later. When the list opens, CreateItem measures each item a frame after it is created.
 * AdjustDynamicWidth, also deferred a frame, then widens and shifts the list so it fits the root
 * canvas. Selecting an option writes its Id back to the setting.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#nullable enable
namespace Velletra.UI {
public class VelletraDropdown : TMP_Dropdown {
	[Space]
	public bool AllowAutomaticFocusFromTabbing = true;
	public UnityEvent<bool> OnVisibilityEvent;
	public UnityEvent<string> OnSelectEvent;
	public UnityEvent OnOpen;

	public MenuBindingsAttachment SrcBindings = null!;
	public string OptionsListBinding = null!;
	public string CurrValueBinding = null!;

	public RectTransform ItemCheckMark = null!;
	public RectTransform Scrollbar = null!;

	/// <summary>
	/// Must run before Start, because Start only looks up a source in the bindings when the
	/// matching field is still null.
	/// </summary>
	public void InternalSetup(IReadonlyNotifyList<DropdownOption> options, ISetting<string> currVal) {
		notifyOptions = options;
		currentValue = currVal;
	}

	public override void OnPointerClick(PointerEventData eventData) {
		base.OnPointerClick(eventData);
		AdjustDynamicWidth();
	}

	/// <summary>
	/// Deferred one frame so the opened list exists. The item-width measurements that CreateItem
	/// queues during base.OnPointerClick are scheduled before this call.
	/// </summary>
	void AdjustDynamicWidth() {
		Singletons.Scheduler().ExecInMainThreadAfterFrames(1,
				() => {
					if (dropdownListRect == null) return;

					var copiedAlignmentData = new DropdownAlignmentData(DropdownAlignmentData.HorizontalAlignment.Left, DropdownAlignmentData.VerticalAlignment.Top, false, false);
					copiedAlignmentData.SetAnchorAndPivot(dropdownListRect);
					dropdownListRect.anchoredPosition = Vector2.zero;

					// The list is as wide as the widest item plus the checkmark, scrollbar and
					// padding, but never narrower than the header. For example, text 120 +
					// checkmark 20 + scrollbar 10 + padding 5 gives 155, while a 200-wide header
					// keeps the list at 200.
					finalTotalWidth = Mathf.Max(
						longestText + ItemCheckMark.sizeDelta.x + Scrollbar.sizeDelta.x + ItemPadding,
						dropdownHeaderRectTransform.rect.width);

					dropdownListRect.sizeDelta = new Vector2(finalTotalWidth, dropdownListRect.sizeDelta.y);

					var myRootCanvas =
						gameObject.GetComponentInAllParents<Canvas>().rootCanvas;

					var scale = myRootCanvas.scaleFactor;
					// Dividing by the canvas scale factor brings the list position into canvas
					// units, so it can be compared with the root canvas rect size.
					var dropdownPivotTransform = dropdownListRect.position / scale;

					var rootCanvasRect = myRootCanvas.GetComponent<RectTransform>().rect;

					// A list taller than the whole canvas is cut down to 30% of the canvas height.
					if (dropdownListRect.rect.height > rootCanvasRect.height) {
						dropdownListRect.sizeDelta = new Vector2(dropdownListRect.rect.width, rootCanvasRect.height * .3f);
					}
					// A negative heightOverflow means the list would run past the canvas bottom. A
					// positive widthOverflow is how far its right edge would pass the canvas right
					// edge.
					var heightOverflow = dropdownPivotTransform.y - dropdownHeaderRectTransform.rect.height - dropdownListRect.rect.height;
					var widthOverflow = dropdownPivotTransform.x + finalTotalWidth - rootCanvasRect.width;

					// The list sits just below the header. It is moved left by any positive width
					// overflow and up by any negative height overflow, so a width overflow of 40
					// shifts it 40 units left.
					dropdownListRect.anchoredPosition = new Vector2(-Math.Max(0, widthOverflow), -dropdownHeaderRectTransform.rect.height + -Math.Min(0, heightOverflow));

					// Reset so that the next opening measures its items afresh.
					longestText = 0;
				}, "AdjustDynamicWidth");
	}

	IReadonlyNotifyList<DropdownOption> notifyOptions = null!;
	ISetting<string> currentValue = null!;

	RectTransform dropdownHeaderRectTransform = null!;
	float finalTotalWidth;

	const float ItemPadding = 5;

	protected override void Start() {
		base.Start();

		if (!Application.isPlaying) return;

		// Sources passed through InternalSetup take precedence over the named bindings.
		notifyOptions ??= SrcBindings.dropdownItemLists[OptionsListBinding];
		currentValue ??= SrcBindings.dropdownValues[CurrValueBinding];

		notifyOptions.ItemAddedEvent += OptionsOnItemAddedEvent;
		notifyOptions.ItemRemovedEvent += OptionsOnItemRemovedEvent;
		notifyOptions.ItemChangedEvent += NotifyOptionsOnItemChangedEvent;
		notifyOptions.ItemIndexChangedEvent += NotifyOptionsOnItemIndexChangedEvent;

		RebuildOptions();

		currentValue.ChangedEvent += CurrentValueOnChangedEvent;

		dropdownHeaderRectTransform = (RectTransform)transform;
	}

	/// <summary>
	/// Finds the option whose Id matches the new value by linear search. An Id that is not found
	/// assigns -1, which the range checks in Select then skip.
	/// </summary>
	void CurrentValueOnChangedEvent(string newvalue, string oldvalue) {
		for (int i = 0; i < notifyOptions.Count; i++) {
			if (notifyOptions[i].Id == newvalue) {
				value = i;
				return;
			}
		}

		value = -1;
	}

	/// <summary>
	/// Writes the highlighted option's Id to the bound setting and raises OnSelectEvent, but only
	/// when value is a valid index into the list.
	/// </summary>
	public override void Select() {
		base.Select();
		if (value < 0) return;
		if (value >= notifyOptions.Count) return;
		currentValue.Value = notifyOptions[value].Id;
		OnSelectEvent?.Invoke(notifyOptions[value].Id);
	}

	void NotifyOptionsOnItemIndexChangedEvent(IReadonlyNotifyList<DropdownOption> list, DropdownOption item, int previndex, int index) {
		ScheduleRebuild();
	}

	void NotifyOptionsOnItemChangedEvent(IReadonlyNotifyList<DropdownOption> list, int index) {
		ScheduleRebuild();
	}

	void OptionsOnItemRemovedEvent(IReadonlyNotifyList<DropdownOption> list, DropdownOption item) {
		ScheduleRebuild();
	}

	void OptionsOnItemAddedEvent(IReadonlyNotifyList<DropdownOption> list, DropdownOption item, int index) {
		ScheduleRebuild();
	}

	bool rebuilding;

	/// <summary>
	/// The rebuilding flag lets any number of list events before the scheduled frame cost a single
	/// rebuild. RebuildOptions clears the flag.
	/// </summary>
	void ScheduleRebuild() {
		if (rebuilding) return;

		rebuilding = true;
		Singletons.Scheduler().ExecInMainThreadAfterFrames(1, RebuildOptions, "ScheduleRebuild");
	}

	void RebuildOptions() {
		// Cleared first so that events raised from here on can schedule a new rebuild.
		rebuilding = false;

		ClearOptions();
		var dropdownOptionIds = new List<string>();

		// Labels show each option's Name, while selection matching uses its Id.
		foreach (var o in notifyOptions) {
			dropdownOptionIds.Add(o.Name);
		}

		AddOptions(dropdownOptionIds);

		// Re-derives the selected index for the new list, because the old index may now point at a
		// different option.
		CurrentValueOnChangedEvent(currentValue.Value, currentValue.Value);

		// The width is only fitted when the list has at least one option.
		if (dropdownOptionIds.Count > 0) AdjustDynamicWidth();
	}

	/// <summary>
	/// The click blocker behind an open list is registered with VelletraCanvasRegistration, placed
	/// on this dropdown's layer and excluded from layout.
	/// </summary>
	protected override GameObject CreateBlocker(Canvas rootCanvas) {
		var templateBlocker = base.CreateBlocker(rootCanvas);
		templateBlocker.AddComponent<VelletraCanvasRegistration>();
		templateBlocker.SetLayerRecursive(gameObject.layer);
		templateBlocker.AddComponent<LayoutElement>().ignoreLayout = true;
		return templateBlocker;
	}

	protected override GameObject CreateDropdownList(GameObject template) {
		dropdownList = Instantiate(template);
		dropdownList.transform.position = Vector2.right * 50000;
		dropdownList.AddComponent<VelletraCanvasRegistration>();

		if (gameObject.GetComponentInAllParents<Canvas>().renderMode !=
		    RenderMode.WorldSpace) //If we're using a world space canvas, he container entirely manages where we should place the dropdown.
			// We can break the layer assumption here for the actual list, because our generated backdrop sets our elements on the proper layer.
			// This is so we can have 2 inputs fields on the same canvas that aren't receiving clicks from one another.
			dropdownList.SetLayerRecursive(Layers.UI);

		// The base class creates the list only when it opens, so this serves as the open
		// notification. DestroyDropdownList raises the matching hidden event.
		OnOpen?.Invoke();
		OnVisibilityEvent?.Invoke(true);
		dropdownListRect = (RectTransform)dropdownList.transform;
		return dropdownList;
	}

	RectTransform dropdownListRect = null!;
	GameObject dropdownList = null!;

	protected override DropdownItem CreateItem(DropdownItem itemTemplate) {
		var itemObj = Instantiate(itemTemplate);
		TrackLongestDropdownItem(itemObj);
		return itemObj;
	}

	float longestText;

	/// <summary>
	/// Each item's text width is read one frame later, once layout has sized it, and the widest
	/// width seen so far is kept for AdjustDynamicWidth.
	/// </summary>
	void TrackLongestDropdownItem(DropdownItem item) {
		Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () => {
			var textTransform = item.text.transform.GetComponent<RectTransform>();
			if (textTransform != null) {
				float textWidth = textTransform.rect.width;
				longestText = Mathf.Max(textWidth, longestText);
			}
		}, "TrackLongestDropdownItem");
	}

	protected override void DestroyDropdownList(GameObject dropdownList) {
		base.DestroyDropdownList(dropdownList);
		OnVisibilityEvent?.Invoke(false);
	}

	protected override void OnDestroy() {
		// Outside play mode both the base teardown and the unsubscribing are skipped, matching
		// Start, which only subscribes in play mode.
		if (!Application.isPlaying) return;

		base.OnDestroy();

		// The fields stay null when the object is destroyed before Start resolves its sources.
		if (notifyOptions != null) {
			notifyOptions.ItemAddedEvent -= OptionsOnItemAddedEvent;
			notifyOptions.ItemRemovedEvent -= OptionsOnItemRemovedEvent;
			notifyOptions.ItemChangedEvent -= NotifyOptionsOnItemChangedEvent;
			notifyOptions.ItemIndexChangedEvent -= NotifyOptionsOnItemIndexChangedEvent;
		}

		if (currentValue != null) {
			currentValue.ChangedEvent -= CurrentValueOnChangedEvent;
		}
	}

	/// <summary>
	/// Forwards every Selectable state change to the child UiColorSchemeHandlers. The enum cast
	/// maps the states by their numeric values.
	/// </summary>
	protected override void DoStateTransition(Selectable.SelectionState state, bool instant) {
		if (!Application.isPlaying) return;

		base.DoStateTransition(state, instant);

		var allColorHandlers = GetComponentsInChildren<UiColorSchemeHandler>();

		foreach (var ch in allColorHandlers) {
			ch.TransitionState((UiColorSchemeHandler.ButtonStateTransition)state);
		}
	}
}
}
