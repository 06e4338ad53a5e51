/*
 * Drives the spatial launch menu: it publishes session-state flags, the room name and a logout
 * label, opens several popups, and swaps the main panel for a tool menu. OpenToolsMenu
 * instantiates the tool menu under the tools container, hides the main container and gives the
 * secondary taskbar a close callback. When the taskbar closes, CloseToolMenu shows the main
 * container again and destroys that tool menu.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
	public class SpatialLaunchMenuBindings : MenuBindingsAttachment
	{
		[SerializeField]
		private GameObject mainContainer;
		[SerializeField]
		private QuickLaunchSecondaryTaskbar taskbar;
		[SerializeField]
		private GameObject toolsContainer;

		[SerializeField, Header("Spatial Transcription Indicator")]
		private GameObject spatialTranscriptionIndicatorPrefab;
		[SerializeField] private Transform spatialTranscriptionIndicatorContainer;

		private GameObject currentToolMenu;

		private ISetting<SessionStateData.State> state;

		private void Awake()
		{
			var isGuest = MenuBindingHelpers.BindIsGuestUser();

			state = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState;

			// Each flag compares the one session state against a different value, so at most one
			// of them is true.
			var inSession = state.Translating(s => s == SessionStateData.State.InRoom);
			var loggedIn = state.Translating(s => s == SessionStateData.State.LoggedIn);

			// Whenever the callback sees InRoom, a transcription indicator is instantiated under
			// its container; the binding is disposed with this component.
			state.Bind(s =>
			{
				if (s == SessionStateData.State.InRoom)
				{
					Instantiate(spatialTranscriptionIndicatorPrefab, spatialTranscriptionIndicatorContainer);
				}
			}).DisposeOnDestroy(this);

			// True while logged in or in a room, false in every other state.
			bools["LoggedInOrInRoom"] = HelperFunctions.OrSetting(loggedIn, inSession);
			bools["InRoom"] = inSession;

			strings["RoomName"] = Singletons.SessionController().SessionName;
			// Guests see "End Session", everyone else "Exit Space".
			strings["LogoutText"] = isGuest.Translating(b => b ? "End Session" : "Exit Space");
		}

		public void OpenPresentation(VelletraPointerEvent cpe)
		{
			// This popup needs the spatial popup placer type specifically, while the others accept
			// any IPopupPlacer.
			cpe.Context.Get<PopupPlacerSpatial>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Presentation Settings Menu"));
		}

		public void OpenProfile(VelletraPointerEvent cpe)
		{
			cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Profile Menu"));
		}

		public void Settings(VelletraPointerEvent cpe)
		{
			cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Settings Menu"));
		}

		public void ReturnToStart(VelletraPointerEvent cpe)
		{
			SessionActions.ReturnVrToStart();
		}

        public void OpenToolsMenu(IContextAccessor ctx, GameObject menu)
        {
            currentToolMenu = Instantiate(menu, toolsContainer.transform);
            // The layer change is deferred by one frame on the main thread and reads the field, so
            // it applies to whichever menu is current when the callback runs.
            Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
            {
                Helpers.SetLayerRecursive(currentToolMenu, Layers.NotInSpectator);
            });
            mainContainer.SetActive(false);

            // The taskbar gets CloseToolMenu as its close callback, which undoes the swap above.
            taskbar.Setup(ctx, CloseToolMenu);
        }

		/// <summary>
		/// Only the most recent tool menu is tracked, so this destroys that one.
		/// </summary>
		private void CloseToolMenu()
		{
			mainContainer.SetActive(true);
			Destroy(currentToolMenu);
		}
	}
}
