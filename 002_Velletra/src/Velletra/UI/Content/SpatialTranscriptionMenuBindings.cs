/*
 * Backs the spatial transcription menu: it tracks whether a transcription exists, toggles the HUD,
 * log and settings panels, and lets the menu be detached, dragged and reset. Awake binds all flags
 * and records the menu's starting parent and local transform. DetachMenu puts the controller in a
 * transient mover mode, whose completion callback marks the menu detached and returns to the
 * explicit mode. ResetMenu restores the recorded placement and clears both drag flags.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
	public class SpatialTranscriptionMenuBindings : MenuBindingsAttachment
	{
		[SerializeField]
		private GameObject spatialTranscriptionHudPrefab;
		
		/// <summary>
		/// The HUD panel starts shown; the log and settings panels start hidden.
		/// </summary>
		readonly Setting<bool> hudVisible = new Setting<bool>(true);
		readonly Setting<bool> logVisible = new Setting<bool>(false);
		readonly Setting<bool> settingsVisible = new Setting<bool>(false);
		
		/// <summary>
		/// Hidden while the face-attached HUD is open and shown again by its close callback.
		/// </summary>
		readonly ISetting<bool> menuVisible = new Setting<bool>(true);
		readonly Setting<bool> menuDragInProgress = new Setting<bool>(false);
		readonly Setting<bool> menuIsDetached = new Setting<bool>(false);
		
		/// <summary>
		/// Stays false until the session reaches InRoom and it is bound to the transcription exists
		/// setting.
		/// </summary>
		public Setting<bool> CanBeOpened = new Setting<bool>(false);
		
		private IReadonlySetting<bool> existsSetting;
		private LocalMenuTransformData origMenuData;
		private SpatialMenuMoverMode moverMode;
		
		void Awake()
		{
			// A fresh exists setting is fetched on each InRoom callback, and CanBeOpened is bound
			// to it.
			Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Bind(s =>
			{
				if (s == SessionStateData.State.InRoom)
				{
					existsSetting = TranscriptionHelper.ExistsSetting();
					CanBeOpened.BindTo(existsSetting);
				}
			}).DisposeOnDestroy(this);
			
			// Binds CanBeOpened, which the state callback later binds to the exists setting,
			// so this entry follows it once the session reaches InRoom.
			bools["TranscriptionExists"] = CanBeOpened;

			bools["TranscriptionHudOpen"] = hudVisible;
			bools["TranscriptionSettingsOpen"] = settingsVisible; 
			bools["LogMenuOpen"] = logVisible;
			
			bools["MenuVisible"] = menuVisible;
			bools["MenuDragInProgress"] = menuDragInProgress;
			bools["MenuDetached"] = menuIsDetached;
			// The reset button shows only when the menu is detached and no drag is running, so it
			// stays hidden mid-drag.
			bools["ShowResetMenuButton"] = HelperFunctions.AndSetting(menuIsDetached, HelperFunctions.Inverse(menuDragInProgress));

			// Recorded in Awake so ResetMenu can return to the starting placement after any number
			// of drags.
			origMenuData = new LocalMenuTransformData()
			{
				Parent = transform.parent,
				LocalPos = transform.localPosition,
				LocalRot = transform.localRotation,
				LocalScale = transform.localScale
			};
		}
		
		public void OpenFaceAttachedHud()
		{
			// Hides this menu before opening the HUD; the last argument runs when the HUD closes
			// and shows the menu again.
			menuVisible.Value = false;
			XRHudUiDisplayer.Instance.OpenMenu(spatialTranscriptionHudPrefab, null, () =>
			{
				menuVisible.Value = true;
			});
		}

		public void DetachMenu(VelletraPointerEvent c)
		{
			menuDragInProgress.Value = true;
			// During the drag the menu counts as not detached, so the reset button stays hidden
			// until the mover calls back.
			menuIsDetached.Value = false;
			moverMode = new SpatialMenuMoverMode(c.Context, gameObject, () =>
			{
				menuDragInProgress.Value = false;
				menuIsDetached.Value = true;
				c.Context.Get<ModeController>().ReturnToExplicitMode();
			});
			c.Context.Get<ModeController>().SetTransientMode(moverMode);
		}

		public void ResetMenu()
		{
			// Reparenting comes first because the local position, rotation and scale that follow
			// are relative to the parent.
			transform.SetParent(origMenuData.Parent.transform);
			transform.SetLocalPositionAndRotation(origMenuData.LocalPos, origMenuData.LocalRot);
			transform.localScale = origMenuData.LocalScale;
			menuDragInProgress.Value = false;
			menuIsDetached.Value = false;
		}

		public void ToggleHud()
		{
			hudVisible.Toggle();
		}

		public void ToggleLog()
		{
			logVisible.Toggle();
		}

		public void ToggleSettings()
		{
			settingsVisible.Toggle();
		}

		/// <summary>
		/// Snapshot of where the menu sat under its parent when the component woke.
		/// </summary>
		struct LocalMenuTransformData
		{
			public Transform Parent;
			public Vector3 LocalPos;
			public Quaternion LocalRot;
			public Vector3 LocalScale;
		}
	}
}
