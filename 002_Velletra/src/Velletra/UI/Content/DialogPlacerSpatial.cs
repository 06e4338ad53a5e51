/*
 * Implements IDialogPlacer over the spatial dialog list by forwarding to
 * SpatialUi_Dialogs.Dialogs; AddSpatialDialog takes only prefab, id and callback, so useScrim has
 * no effect, and Setup just stores the context.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class DialogPlacerSpatial : MonoBehaviour, IDialogPlacer
	{
		private IContextAccessor context;

		public void Setup(IContextAccessor c)
		{
			context = c;
		}

		public bool DialogsOpen => SpatialUi_Dialogs.Dialogs.DialogsOpen;
		
		public void AddDialog(GameObject dialogPrefab, string id, bool useScrim = true, Action<GameObject> onCreate = null)
		{
			SpatialUi_Dialogs.Dialogs.AddSpatialDialog(dialogPrefab, id, onCreate);
		}

		public void RemoveDialogById(string id)
		{
			SpatialUi_Dialogs.Dialogs.CloseDialogById(id);
		}

		public void CloseAllDialogs()
		{
			SpatialUi_Dialogs.Dialogs.CloseAllDialogs();
		}
	}
}
