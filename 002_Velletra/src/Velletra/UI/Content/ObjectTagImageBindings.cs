/*
 * Shows a tag texture with a loading spinner until the texture is non-null, and sizes it to a
 * fixed height. A secondary click on the tag opens the context menu for the object the pointer
 * raycast hit.
 */
using UnityEngine;
using Velletra.Base.Settings;
using Velletra.UI.Content;

namespace Velletra.UI.Content
{
	public class ObjectTagImageBindings : MenuBindingsAttachment
	{
		private const float TEX_HEIGHT = 100f;

		public void Setup(IReadonlySetting<Texture> tex)
		{
			textures["LoadingSpinnerGif"] = AssetsAccessor.GetLoadingSpinner();

			bools["TextureLoaded"] = tex.Translating(t => t != null);
			textures["Texture"] = tex;
			// Width keeps the aspect ratio at a height of 100; a 200×100 texture gives 200×100,
			// and while the texture is null the size is a 100×100 square.
			vectors["TexSize"] = tex.Translating(t => new Vector2(t != null ? (float) t.width / t.height * TEX_HEIGHT : TEX_HEIGHT, TEX_HEIGHT));
		}

		public void TagContextClick(VelletraPointerEvent cpe)
		{
			// Other buttons are ignored.
			if (cpe.ButtonState.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute))
			{
				var contextMenu = ContextMenuHelpers.GetObjectContextMenu(cpe.Context, cpe.PointingState.ObjectRaycastedTo);
				cpe.Context.Get<IContextMenuPlacer>().PlaceContextMenu(contextMenu, false, true);
			}
		}
	}
}
