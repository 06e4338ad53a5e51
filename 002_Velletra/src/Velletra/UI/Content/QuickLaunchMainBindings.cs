/*
 * Drives the quick launch menu. Its visibility flags derive from the session state, and each
 * button handler opens a named popup prefab through the popup placer found in the pointer event's
 * context.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.Comm.Comm;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class QuickLaunchMainBindings : MenuBindingsAttachment
	{
		private void Awake()
		{
			ISetting<SessionStateData.State> stateSetting = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState;

			var inRoom = stateSetting.Translating(ss => ss == SessionStateData.State.InRoom);
			var isLoggedIn = stateSetting.Translating(ss => ss == SessionStateData.State.LoggedIn);
			bools["InRoom"] = inRoom;
			// True when the session state is LoggedIn or InRoom; any other state hides the entries
			// bound to it.
			bools["LoggedInOrInRoom"] = Velletra.EngineConnector.HelperFunctions.OrSetting(isLoggedIn, inRoom);
		}

		public void Settings(VelletraPointerEvent cpe) => cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Settings Menu"));

		public void Profile(VelletraPointerEvent pointerEvent) => pointerEvent.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Profile Menu"));

		/// <summary>
		/// The context of the pointer that pressed the button is passed to the new controls menu
		/// once its object is created.
		/// </summary>
		public void TipsAndShortcuts(VelletraPointerEvent cpe) => cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Controls Menu"), onCreate: go => go.GetComponent<ControlsMenuBindings>().Setup(cpe.Context));

		public void ViewAllSpaces(VelletraPointerEvent cpe) => cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("View All Spaces Menu"));
	}
}
