/*
 * Publishes named boolean flags for the tools menu to bind to. The flags are derived from the mode
 * controller's explicit mode and from one shared "expanded" flag. Awake must run before any
 * handler, because it resolves the mode controller, the context and the persistent desktop menu
 * data that every button method uses. The public methods are button handlers. Pressing the button
 * of the tool that is already active toggles its panel, while pressing any other tool switches the
 * explicit mode. The chat, users and properties panels are kept mutually exclusive.
 */
using System;
using Assets.Scripts;
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.EngineConnector;
using Velletra.HoloScript;
using Velletra.Holo;
using Velletra.LiveRoomSystem;
using Velletra.RtcCommon;
using Velletra.UI.Content.TopRibbon;
using ImaginationOverflow.UniversalDeepLinking;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using XRHandler;
using Material = UnityEngine.Material;

namespace Velletra.UI.Content.ToolsMenu
{
	public class ToolsMenuBindings : MenuBindingsAttachment
	{
		/// <summary>
		/// One flag shared by every tool, because each "...ModeOpen" flag is this value ANDed with
		/// that tool's mode flag. For example, in GizmoMode with expanded true, MoveModeOpen is
		/// true and DrawModeOpen is false, so only the active tool's panel can show.
		/// </summary>
		private readonly ISetting<bool> expanded = new Setting<bool>(false);
		
		/// <summary>
		/// Published only ANDed with the social mode flag, so they read false outside SocialMode
		/// even if left on. ClearSocial resets them.
		/// </summary>
		private readonly ISetting<bool> cameraSource = new Setting<bool>(false);
		private readonly ISetting<bool> micSource = new Setting<bool>(false);
	
		private IContextAccessor context;
		private ModeController modeController;
		private DesktopPersistentMenusData menusData;
		private ISetting<INotifyDataRoom> roomData;

		/// <summary>
		/// The order matters: menusData is needed for the subscription, modeController comes from
		/// the parent camera, and context comes from modeController. Every later binding depends on
		/// these three.
		/// </summary>
		private void Awake()
		{
			menusData = Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();
			
			// This subscription keeps the properties menu exclusive with chat and users when it is
			// opened from elsewhere.
			menusData!.PropertiesMenuOpen.ChangedEvent += PropertiesMenuOpenOnChangedEvent;

			modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);

			context = modeController.GetContext();

			// Captured once from the context as a fixed setting, not tracked afterwards.
			bools["IsVr"] = new Setting<bool>(context.IsVr());

			bools["Expanded"] = expanded;

			// Each Translating maps the current explicit mode to a bool, so the published flag
			// follows later mode changes.
			var inExploreMode = modeController.ExplicitMode.Translating(em => em is ExplorerMode);

			bools["InExploreMode"] = inExploreMode;

			bools["ExploreModeOpen"] = expanded.AndSetting(inExploreMode);

			// ***Interact Mode Manager

			var inInteractMode = modeController.ExplicitMode.Translating(em => em is SceneInteractionMode);

			bools["InInteractMode"] = inInteractMode;

			bools["InteractModeOpen"] = expanded.AndSetting(inInteractMode);

			// ***Move Mode Manager

			var isMoveMode = modeController.ExplicitMode.Translating(em => em is GizmoMode);

			bools["InMoveMode"] = isMoveMode;

			bools["MoveModeOpen"] = expanded.AndSetting(isMoveMode);

			// ***Draw Manager

			var isDraw = modeController.ExplicitMode.Translating(em => em is DrawMode _ || em is DrawingEraserMode);

			// Both DrawMode and DrawingEraserMode count as draw, so switching between pen and
			// eraser keeps the draw panel state.
			bools["InDrawMode"] = isDraw;

			bools["DrawModeOpen"] = expanded.AndSetting(isDraw);

			var inDraw3dMode = modeController.ExplicitMode.Translating(em => em is Draw3DMode);

			bools["InDraw3dMode"] = inDraw3dMode;

			bools["Draw3dModeOpen"] = expanded.AndSetting(inDraw3dMode);

			// Typing, typing eraser and dictation all count as the type tool, matching the check
			// in TypeMode.
			var isType = modeController.ExplicitMode.Translating(em => em is TypeTextMode || em is TypingEraserMode || em is DictationMode);

			bools["InTypeMode"] = isType;

			bools["TypeModeOpen"] = expanded.AndSetting(isType);

			var isTag = modeController.ExplicitMode.Translating(em => em is PlaceTagMode);

			bools["InTagMode"] = isTag;

			bools["TagModeOpen"] = expanded.AndSetting(isTag);

			var isMeasure = modeController.ExplicitMode.Translating(em => em is MeasuringMode);

			bools["InMeasureMode"] = isMeasure;

			bools["MeasureModeOpen"] = expanded.AndSetting(isMeasure);

			// ***Social Manager

			var isSocial = modeController.ExplicitMode.Translating(em => em is SocialMode _);

			bools["InSocialMode"] = isSocial;

			bools["SocialModeOpen"] = expanded.AndSetting(isSocial);

			// True only while the camera source is toggled on and the mode is SocialMode.
			// MicSource below follows the same rule.
			bools["CameraSource"] = cameraSource.AndSetting(isSocial);

			bools["MicSource"] = micSource.AndSetting(isSocial);
			
			// ***Pointing Manager

			var isPointingMode = modeController.ExplicitMode.Translating(em => em is PointingMode _);

			bools["InPointingMode"] = isPointingMode;
			
			bools["PointingModeOpen"] = expanded.AndSetting(isPointingMode);

			// ***HoloType Manager
			var viewerModeCtrl = Singletons.GlobalDataContainer().Get<ViewerModeHandler>().controlMode;

			// ***Paint Manager
			var inPaintMode = modeController.ExplicitMode.Translating(em => em is PaintMode _);

			bools["InPaintMode"] = inPaintMode;

			// Besides passing the value through unchanged, the mapping activates or deactivates
			// the ToolMenuPaintBindings object to match it. The true argument lets it find that
			// object while it is inactive.
			bools["PaintModeOpen"] = expanded.AndSetting(inPaintMode).Translating(active =>
			{
				UnityEngine.Object.FindObjectOfType<ToolMenuPaintBindings>(true).gameObject.SetActive(active);
				return active;
			}); ;

			bools["ChatHasNew"] = Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>().ChatHasNew;

			bools["ChatActive"] = menusData.ChatOpen;

			bools["UsersActive"] = menusData.UsersOpen;

			// True whenever the selection holds any non-null object, not only a NodeSelection.
			bools["ObjectSelected"] = context.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Translating(obj => obj != null);

			// Kept as a setting and read in ManageMembers at click time, so the popup gets the
			// room that is current then.
			roomData = Singletons.GlobalDataContainer().Get<CurrentNotifyRoomDataContainer>().CurrentNotifyRoom;
		}

		#region Desktop Menus

		/// <summary>
		/// Opening properties closes chat and users. Closing it changes nothing.
		/// </summary>
		private void PropertiesMenuOpenOnChangedEvent(bool isOpen, bool oldValue)
		{
			if (isOpen)
			{
				menusData.ChatOpen.Value = false;
				menusData.UsersOpen.Value = false;
			}
		}

		/// <summary>
		/// Flips chat and forces users and properties closed, so after this call at most the chat
		/// panel is open.
		/// </summary>
		public void ToggleChat()
		{
			menusData.ChatOpen.Toggle();
			menusData.UsersOpen.Value = false;
			menusData.PropertiesMenuOpen.Value = false;
		}
		
		public void ToggleUsers()
		{
			menusData.UsersOpen.Toggle();
			menusData.ChatOpen.Value = false;
			menusData.PropertiesMenuOpen.Value = false;
		}

		#endregion
		
		/// <summary>
		/// Places the popup through the pointer event's context, not the stored field. The setup
		/// callback inserts the chosen library entries.
		/// </summary>
		public void OpenLibraryMenu(VelletraPointerEvent pointerEvent)
		{
			var ctx = pointerEvent.Context;
			
			ctx.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), false, true,
			go =>
			{
				go.GetComponentInChildren<LibraryMenuBindings>().Setup(LibraryMenuBindings.LibraryType.AllObjects, ctx, "Library", "Insert", true, false,
					(a, entries, orig) => HelperFunctions.InsertFromLibrary(a, entries, orig, false, false));
			}, null);

			
		}
		
		/// <summary>
		/// Only a NodeSelection is deleted. Any other selection type is ignored.
		/// </summary>
		public void DeleteCollectible()
		{
			if (context.Get<ControllerDataContainer>().Get<SelectionData>().SelectedObject.Value is NodeSelection nSel)
			{
				ObjectActions.RequestDelete(context, nSel.PropertyNodeId, null, null);
			}
		}

		/// <summary>
		/// Shared tool pattern: a second press on the active tool toggles expanded, while a first
		/// press switches mode and leaves expanded unchanged. Here both branches also clear social
		/// state.
		/// </summary>
		public void ExploreMode()
		{
			if (modeController.ExplicitMode.Value is ExplorerMode)
				expanded.Value = !expanded.Value;
			else
				context.Get<ModeController>().SetNewExplicitMode(new ExplorerMode());

			ClearSocial();
		}

		public void InteractMode()
		{
			if (modeController.ExplicitMode.Value is SceneInteractionMode)
				expanded.Value = !expanded.Value;
			else context.Get<ModeController>().SetNewExplicitMode(new SceneInteractionMode());

			ClearSocial();
		}
		
		/// <summary>
		/// Always sets EmptyMode, with no toggle and no social reset.
		/// </summary>
		public void EmptyMode()
		{
			context.Get<ModeController>().SetNewExplicitMode(new EmptyMode());
		}

		public void MoveMode()
		{
			if (modeController.ExplicitMode.Value is GizmoMode)
				expanded.Value = !expanded.Value;
			else context.Get<ModeController>().SetNewExplicitMode(new GizmoMode());

			ClearSocial();
		}

		public void ToggleCameraSource()
		{
			cameraSource.Value = !cameraSource.Value;
		}
		
		/// <summary>
		/// Opens the space access popup for the current room. Phone and unknown devices also turn
		/// on an extra event system after the popup request.
		/// </summary>
		public void ManageMembers(VelletraPointerEvent cpe)
		{
			cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Manage Space Access Menu"), false, true, go =>
			{
				var msaMenu = go.GetComponent<ManageSpaceAccessMenu>();

				msaMenu.Setup(cpe.Context, roomData.Value);
			}, null);

			if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone || DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Unknown)
			{
				StoreMobileReference.TurnOnCavEventSystem();
			}
		}

		/// <summary>
		/// Turns off camera and mic and closes chat, users and properties. It runs after the
		/// explore, interact and move handlers.
		/// </summary>
		public void ClearSocial()
		{
			cameraSource.Value = false;
			micSource.Value = false;
			menusData.ChatOpen.Value = false;
			menusData.UsersOpen.Value = false;
			menusData.PropertiesMenuOpen.Value = false;
		}

		public void ToggleMicSource()
		{
			micSource.Value = !micSource.Value;
		}

		/// <summary>
		/// Clears the selection through the desktop scene pointer context rather than this
		/// component's context.
		/// </summary>
		public void ClearSelection()
		{
			Singletons.DesktopScenePointerContext().ControllerDataContainer().Get<SelectionData>().SelectObject(null);
		}

		/// <summary>
		/// Only toggles the panel while already in GizmoMode and never switches mode.
		/// </summary>
		public void MoveModeDoubleClick()
		{
			if (modeController.ExplicitMode.Value is GizmoMode)
				expanded.Value = !expanded.Value;
		}

		public void Draw3dMode()
		{
            // Only Draw3DMode counts as the current 3D draw tool here, matching the
            // InDraw3dMode flag.
            if (modeController.ExplicitMode.Value is Draw3DMode)
            {
                expanded.Value = !expanded.Value;
            }
            else
            {
                context.Get<ModeController>().SetNewExplicitMode(new Draw3DMode());
            }
        }

		/// <summary>
		/// The new mode follows the 2D pen state. For example, PenMode_Draw2D set to Eraser gives
		/// DrawingEraserMode, and any other value gives DrawMode.
		/// </summary>
		public void DrawMode()
		{
			if (modeController.ExplicitMode.Value is DrawMode _ || modeController.ExplicitMode.Value is DrawingEraserMode)
				expanded.Value = !expanded.Value;
			else
				context.Get<ModeController>().SetNewExplicitMode(context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Draw2D.Value == PenStateData.PenModeTypes_Draw2D.Eraser
					                                                                                                          ? (IMode)new DrawingEraserMode(context)
					                                                                                                          : new DrawMode(context));
		}
		
		public void PaintMode()
		{
			if (modeController.ExplicitMode.Value is PaintMode _)
				expanded.Value = !expanded.Value;
			else
				context.Get<ModeController>().SetNewExplicitMode(new PaintMode(context));
				
		}

		public void SocialMode()
		{
			if (modeController.ExplicitMode.Value is SocialMode _)
				expanded.Value = !expanded.Value;
			else
				context.Get<ModeController>().SetNewExplicitMode(new SocialMode());
		}
		
		/// <summary>
		/// When switching, the text pen state picks the mode: Eraser gives TypingEraserMode,
		/// Dictation gives DictationMode, and Typing gives TypeTextMode.
		/// </summary>
		public void TypeMode()
		{
			if (modeController.ExplicitMode.Value is TypeTextMode || modeController.ExplicitMode.Value is TypingEraserMode || modeController.ExplicitMode.Value is DictationMode)
				expanded.Value = !expanded.Value;
			else
			{
				var penMode = context.Get<DisplaySpaceDataContainer>().Get<PenStateData>().PenMode_Text.Value;

				IMode mode = null;

				if (penMode == PenStateData.PenModeTypes_Text.Eraser)
					mode = new TypingEraserMode(context);

				if (penMode == PenStateData.PenModeTypes_Text.Dictation)
					mode = new DictationMode(false);

				if (penMode == PenStateData.PenModeTypes_Text.Typing)
					mode = new TypeTextMode();

				context.Get<ModeController>().SetNewExplicitMode(mode);
			}
		}

		public void MeasureMode()
		{
			if (modeController.ExplicitMode.Value is MeasuringMode)
				expanded.Value = !expanded.Value;
			else
				context.Get<ModeController>().SetNewExplicitMode(new MeasuringMode());
		}
		
		public void PointingMode()
		{
			if (modeController.ExplicitMode.Value is PointingMode _)
				expanded.Value = !expanded.Value;
			else
				context.Get<ModeController>().SetNewExplicitMode(new PointingMode());
		}
	}
}
