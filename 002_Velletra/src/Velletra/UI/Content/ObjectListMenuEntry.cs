/*
 * A list row for one object, identified by a PropertyId. Setup looks up the object in the session
 * and places selection, lock and permission, LoD status, name and visibility values into the
 * inherited binding dictionaries. The pointer handlers then act on the stored id, so Setup must
 * run before PickPart, ToggleVisibility or OpenContextMenu, which read id and visible.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Assets.Scripts.Misc;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class ObjectListMenuEntry : MenuBindingsAttachment
	{
		/// <summary>
		/// Receives the same id as the row in Setup.
		/// </summary>
		[SerializeField] private ObjectThumbnailBindings thumbnail;

		/// <summary>
		/// Kept as a field so ToggleVisibility can read the current value; it falls back to a
		/// constant true when the object has no visibility property.
		/// </summary>
		private IReadonlySetting<bool> visible;
		private PropertyId id;

		public void Setup(IContextAccessor context, PropertyId id)
		{
			this.id = id;
			thumbnail.Setup(id);
			
			var comp = Singletons.SessionObjectTracker().FindGameObjectWithId(id);
			
			// If the object is not found, or no parent carries a RootObjectIdentifier, a constant
			// false is used, so the row counts as unlocked.
			var locked = comp?.GetComponentInAllParents<RootObjectIdentifier>()?.IsLocked ?? new Setting<bool>(false);

			// Without a context this stays a default Setting, so PartSelected does not follow the
			// selection.
			IReadonlySetting<bool> selected = new Setting<bool>();
			if (context != null)
			{
				selected = context.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Translating(selection => SelectionHelpers.SelectionContains(selection, id));
			}

			var hasPermission = RoleAndPermissionHelpers.EvaluateContentPolicy("space:properties:lockedState", id);
			
			bools["PartSelected"] = selected;
			// True when the policy grants permission or the object is unlocked; for example, a
			// locked object without permission gives false.
			bools["HasPermissionsOrNotLocked"] = hasPermission.LiveValue.OrSetting(locked.Inverse());

			floats["LoDStatus"] = PropertyShortcuts.LoDStatus(id) ?? new Setting<float>();

			// Newlines become spaces so the name stays on one line; a null name stays null.
			strings["ObjectName"] = HelperFunctions.GetDynamicObjectName(id).Translating(n => n?.Replace('\n', ' '));
			visible = PropertyShortcuts.IsVisible(id) ?? new Setting<bool>(true);
			bools["Hidden"] = visible.Translating(v => !v);
		}

		public void PickPart(VelletraPointerEvent cpe)
		{
			var context = cpe.Context;
			// Events from any other button return here without effect.
			if (!IsValidInteraction(cpe))
				return;

			// Branches are tried in order: an Execute double click focuses the camera on the
			// object, a secondary click opens the context menu, a shift click toggles the object
			// in the selection, and anything else replaces the selection with this object alone.
			if (cpe.clickCount == 2 && cpe.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
			{
				Singletons.DeviceInitManager().Device.Spectator.CameraManager
				          .AddStrategy(CameraMovementHelpers.FocusOnObjectStrategy(id));
			} 
			else if (cpe.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute))
			{
				// Display a context menu
				context.Get<IContextMenuPlacer>().PlaceContextMenu(
					ContextMenuHelpers.GetObjectContextMenu(context,
						Singletons.SessionObjectTracker().FindGameObjectWithId(id)), false, true);
			}
			else if (cpe.ButtonState.StateData is IModifiersButtonStateData modifiers && modifiers.ShiftDown)
			{
				// Add to selection list
				context.ControllerDataContainer().Get<SelectionData>().ToggleSelectionOfObject(id);
			}
			else
			{
				// Select the object
				context.ControllerDataContainer().Get<SelectionData>().SelectObject(id);
			}
		}

		public void ToggleVisibility(VelletraPointerEvent cpe)
		{
			// Flips the current visibility value, so it depends on Setup having set visible.
			ObjectActions.SetObjectPartVis(id, !visible.Value);
		}

		public void OpenContextMenu(VelletraPointerEvent cpe)
		{
			var context = cpe.Context;
			
			// Display a context menu
			context.Get<IContextMenuPlacer>().PlaceContextMenu(
				ContextMenuHelpers.GetObjectContextMenu(context,
					Singletons.SessionObjectTracker().FindGameObjectWithId(id)), false, true);
		}

		private static bool IsValidInteraction(VelletraPointerEvent cpe)
		{
			return cpe.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute) ||
			       cpe.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) ||
			       cpe.ButtonState.Button.IsKey(ButtonPressIdentifier.PressableButtons.LeftDoubleClick);
		}
	}
}
