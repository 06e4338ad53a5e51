/*
 * Shows a secondary taskbar while a tool menu is open, displays what is currently selected, and
 * hands control back through a close callback. Setup finds the selection setting in the controller
 * data container, binds to it and stores the callback. Each selection change becomes an object
 * name, a count or empty text. Close runs the callback, hides the bar, clears the text and drops
 * the binding.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
	public class QuickLaunchSecondaryTaskbar : MenuBindingsAttachment
	{
		readonly Setting<string> selectedObjectName = new Setting<string>();
		private System.Action closeAction;

		private IReadonlySetting<ISelection> selection;
		private System.IDisposable selectionHook;

		private void Awake()
		{
            // Null or empty names map to empty text, so the label disappears instead of showing a
            // bare prefix.
            strings["SelectedObjectName"] = selectedObjectName.Translating(s => string.IsNullOrEmpty(s) ? string.Empty : $"Selected: {s}");
			gameObject.SetActive(false);
		}

		public void Setup(IContextAccessor ctx, System.Action onClose)
		{
			selection = ContextHelpers.ControllerDataContainer(ctx).GetIfExists<SelectionData>()?.SelectedObject;
		
			// Disposing any earlier hook first keeps a second Setup from leaving two bindings
			// alive.
			selectionHook?.Dispose();
			selectionHook = null;
			if (selection != null) selectionHook = selection.Bind(SelectionChangedEvent);

			gameObject.SetActive(true);
			closeAction = onClose;
		}

		private void SelectionChangedEvent(ISelection selection)
		{
			switch (selection)
			{
				case ISpaceSelection spaceSelection:
				{
					// A node id with no tracked object gives null, which the label translation
					// turns into empty text.
					var go = Singletons.SessionObjectTracker().FindGameObjectWithId(spaceSelection.PropertyNodeId);
					selectedObjectName.Value = go?.name;
					break;
				}
				case MultiSelection multi:
					// Three selected items give "3 selected", which the label shows as "Selected:
					// 3 selected".
					selectedObjectName.Value = $"{multi.Multi.Length} selected";
					break;
				default:
					selectedObjectName.Value = string.Empty;
					break;
			}
		}

		public void Close()
		{
			closeAction?.Invoke();
			
			gameObject.SetActive(false);
			selectedObjectName.Value = string.Empty;
			
			selectionHook?.Dispose();
			selectionHook = null;
		}
	}
}
