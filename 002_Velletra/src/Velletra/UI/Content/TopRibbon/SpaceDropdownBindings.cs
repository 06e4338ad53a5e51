/*
 * Binds the top-ribbon space menu: room name, permission-based flags, grid state and when floor
 * calibration is offered. It also provides handlers for grid toggling, thumbnail upload,
 * duplication, properties, space creation, floor calibration and the objects list. Permissions
 * come from room and client policy evaluations, each registered with DisposeOnDestroy so it lives
 * as long as this component. Flags are combined from live settings with And/Or/Inverse helpers, so
 * visibility updates when any input changes. Starting floor calibration sets the shared
 * floor-picking state, which both the calibration-options flag and the calibrate-button flag read.
 */
using System.Threading.Tasks;
using Assets.Scripts.Misc;
using ZalmeRio.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using static Velletra.UI.Content.RoomMenuInitializer;

namespace Velletra.UI.Content.TopRibbon
{
  public class SpaceDropdownBindings : MenuBindingsAttachment
  {
    private void Awake()
    {
      // Device capabilities are read once here and wrapped as constant settings so they can join
      // the live combinations below.
      var isSpatial = new Setting<bool>(DeviceInfo.Info.HasSpatial);

      var inArMode = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode;

      // A null session name is shown as an empty string.
      strings["RoomName"] = Singletons.SessionController().SessionName.Translating<string, string>(rn => rn ?? "");
      bools["ShowingCalibrationOptions"] = Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState
        .Translating(fps => fps == ARDataContainer.FloorCalibrationState.ManuallyCalibrating);

      {
        var canMakeUserTemplate = RoleAndPermissionHelpers.EvaluateRoomPolicy("org:createTemplateSpace");
        canMakeUserTemplate.DisposeOnDestroy(this);
        
        var canMakeCustomerTemplate = RoleAndPermissionHelpers.EvaluateRoomPolicy("org:createOrgTemplateSpace");
        canMakeCustomerTemplate.DisposeOnDestroy(this);
        
        // True when either template policy allows it.
        bools["CanCreateAnyTemplate"] = HelperFunctions.OrSetting(canMakeUserTemplate.LiveValue, canMakeCustomerTemplate.LiveValue);
      }

      {
        var clientPolicyEvaluation = RoleAndPermissionHelpers.EvaluateClientPolicy("org:createSpace");
        clientPolicyEvaluation.DisposeOnDestroy(this);
        
        var canDuplicateSpace = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:duplicateSpace");
        canDuplicateSpace.DisposeOnDestroy(this);
        
        // All three must hold: client may create spaces, room allows duplication, and the user is
        // not a guest.
        bools["CanDuplicate"] = HelperFunctions.AndSetting(clientPolicyEvaluation.LiveValue, canDuplicateSpace.LiveValue).AndSetting(MenuBindingHelpers.BindIsNotGuestUser());
      }

      var gridEnabledSetting = Singletons.GlobalDataContainer().Get<GridBehaviorData>().GridEnabledByUser;
      bools["GridVisible"] = gridEnabledSetting;

      // The label names the action the toggle would take, so "Hide Grid" appears while the grid is
      // on.
      strings["GridText"] = gridEnabledSetting.Translating(v => v ? "Hide Grid" : "Show Grid");

      bools["InArMode"] = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode;
      var gridPolicy = RoleAndPermissionHelpers.EvaluateRoomPolicy("space:grid");
      gridPolicy.DisposeOnDestroy(this);
      
      // Requires both the grid policy and InArMode to be true.
      bools["CanShowGrid"] = gridPolicy.LiveValue
        .AndSetting(Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode);

      var enabledArCalibrateForThisDeviceAndState = new Setting<bool>(DeviceInfo.Info.SpatialArCalibrationsAllowed
                                                                     && DeviceInfo.Info.HasSpatialAr);

      var showingFloorSetup = Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState
        .Translating(fps =>
          fps == ARDataContainer.FloorCalibrationState.ManuallyCalibrating);

      // Visible when (not calibrating AND in AR mode AND not spatial) OR (calibration allowed for
      // this device AND not calibrating). For example, a spatial AR device with calibration
      // allowed and not calibrating gives false OR true, so the button shows. During manual
      // calibration both branches become false, so it hides.
      bools["ArCalibrateVisible"] =
        HelperFunctions
          .AndSetting(HelperFunctions.AndSetting(showingFloorSetup.Inverse(), inArMode), isSpatial.Inverse())
          .OrSetting(HelperFunctions.AndSetting(enabledArCalibrateForThisDeviceAndState, showingFloorSetup.Inverse()));
    }

    public void ToggleGrid(VelletraPointerEvent cpe)
    {
      Singletons.GlobalDataContainer().Get<GridBehaviorData>().GridEnabledByUser.Toggle();
    }

    public void SetSpaceThumbnail(VelletraPointerEvent cpe)
    {
      // The task is discarded, so the handler returns before the capture and upload finish.
      _ = DoUpdateSpaceThumbnail();
    }

    static async Task DoUpdateSpaceThumbnail()
    {
      var activeCamera = Singletons.ActiveCameraTracker().ActiveCamera.Value;

      // The thumbnail is taken from the currently active camera's transform. The bytes are then
      // wrapped in a stream and posted under the current session id.
      var bytes = await Singletons.ThumbnailCapturer().CaptureAsync(activeCamera.transform);

      await RestCommunicationHelpers.RoomComm.PostUploadRoomThumbnail(
        Singletons.SessionController().conn.SessionId,
        new System.IO.MemoryStream(bytes),
        true,
        null
      );
    }

    public void DuplicateSpace(VelletraPointerEvent pointerEvent)
    {
      var context = pointerEvent.Context;
      var localPopupPlacerSpatial = context.Get<IPopupPlacer>();

      localPopupPlacerSpatial.CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Duplicate Space Menu"), false, true,
        rawPop =>
        {
          // The duplicate menu is prefilled from the current session; a space named "Lobby" gets
          // the suggested name "Duplicate: Lobby".
          rawPop.GetComponentInChildren<DuplicateMenuBindings>().Setup(context,
            Singletons.SessionController().SessionName.Value,
            Singletons.SessionController().SessionId.Value,
            "Duplicate: " + Singletons.SessionController().SessionName.Value
          );
        });
    }

    public void EditSpaceProperties(VelletraPointerEvent cpe)
    {
      // Both branches open the room-global properties and replace the properties stack. Desktop
      // contexts use the static desktop controller, and others use the spatial controller with
      // this context.
      if (cpe.Context.IsDesktop())
      {
        RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(true, new NodeSelection(PropertyDefs.RoomGlobals), StackAction.Replace);
        return;
      }

      SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(cpe.Context, true, new NodeSelection(PropertyDefs.RoomGlobals), StackAction.Replace);
    }

    public void ShowSpaceMemory(VelletraPointerEvent cpe)
    {
      SessionActions.DisplayLoDInfo();
    }

    public void CreateSpace(VelletraPointerEvent cpe)
    {
      cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Create Space Menu"));
    }

    public void ARCalibrateFloor(VelletraPointerEvent cpe)
    {
      IContextAccessor contextAccessor = cpe.Context;

      // VR contexts get the spatial dialog; all others get a screen dialog anchored top-left.
      if (contextAccessor.IsVr())
      {
        DialogHelper.CreateFor.Spatial.ManualFloorCalibration(contextAccessor, "ManualFloorCalibration");
      }
      else
      {
        DialogHelper.CreateFor.Screen.ManualFloorCalibration(contextAccessor,
          "ManualFloorCalibration", CanvasContainers.ContainerEnum.TopLeft);
      }

      // Setting this state after the dialog opens turns on ShowingCalibrationOptions and hides the
      // AR calibrate entry.
      Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.Value = ARDataContainer.FloorCalibrationState.ManuallyCalibrating;
    }

    public void ObjectsList(VelletraPointerEvent cpe)
    {
      // Needs a concrete PopupPlacerSpatial in the context, not just an IPopupPlacer, and does not
      // place the popup at the context's transform.
      cpe.Context.Get<PopupPlacerSpatial>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Objects List View"), placeAtContextsTransform: false);
    }
  }
}
