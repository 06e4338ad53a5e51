/*
 * Binds a tag's text and colour. Awake installs local settings (empty text, default colour) so the
 * bindings exist early, and Setup then replaces them with the caller's settings. A secondary click
 * opens the context menu for the object the pointer raycast hit.
 */
using TMPro;
using UnityEngine;
using Velletra.Base.Settings;


namespace Velletra.UI.Content
{
	public class ObjectTagTextBindings : MenuBindingsAttachment
	{
		Setting<string> text = new Setting<string>("");
		Setting<Color> color = new Setting<Color>();

		void Awake()
		{
			strings["Text"] = text;
			colors["Color"] = color;
		}

		public void Setup(IReadonlySetting<string> text, ISetting<Color> color)
		{
			// Replaces the dictionary entries, so the bindings follow the caller's settings from
			// then on instead of the local fields.
			strings["Text"] = text;
			colors["Color"] = color;
		}

		public void TagContextClick(VelletraPointerEvent cpe)
		{
			var context = cpe.Context;
			// Any other button does nothing.
			if (cpe.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute))
			{
				// Display a context menu
				var contextMenu = ContextMenuHelpers.GetObjectContextMenu(context,
					cpe.PointingState.ObjectRaycastedTo);
				context.Get<IContextMenuPlacer>().PlaceContextMenu(contextMenu, false, true);
			}
		}
	}
}
