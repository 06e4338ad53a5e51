/*
 * Switches the local avatar between transparency control and layer-based visibility, depending on
 * the camera state. At Start it pairs the current camera type with whether the local user's
 * control view property holds start data, and binds ViewStateChanged to that pair. The binding is
 * disposed in OnDestroy. While the view is controlled, the AvatarTransparencyController is
 * enabled. Otherwise it is disabled, and the camera type chooses the avatar's render layer.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using UnityEngine;

namespace Assets.Scripts.CoPresenceScripts
{
  public class LocalUserAvatarTransparencyController : MonoBehaviour
  {
    //to be attached to the avatar with name ready player me
    private IDisposable cameraStateHook;
    private AvatarTransparencyController atc;
    /// <summary>
    /// This is null until the first state arrives, so the first uncontrolled state still calls
    /// Disable. Afterwards, true and false suppress repeated Enable or Disable calls.
    /// </summary>
    private bool? isInControlledMode;
    
    private void Start()
    {
      //setup bindings for camera behavior changes
      atc = GetComponent<AvatarTransparencyController>();
      atc.EnableControlLayers(Layers.OnlyInSpectator, Layers.InvisibleAvatarLayer);
      atc.Disable();
      
      var cbd = Singletons.GlobalDataContainer().Get<CameraBehaviorData>();

      var useCameraViewStateSetting = Singletons.SessionController().LocalCommUser.SubSettingReadonly(lu =>
      {
        // With no local user yet, the view property is null, which the tuple below treats as not
        // controlled.
        if (lu == null)
          return null;

        var localViewIsRoot = Velletra.Comm.Prop.JournalInterop.PropertyDefs.UserProperty(lu.ConnectionId, "control");
        var localViewPropName = localViewIsRoot.Push("view");

        return Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForTransformProperty(localViewPropName).Current;
      }, null);

      // The bool is true only when the view property exists, carries no error, and its value has
      // start data.
      var isCameraInSpectorMode = cbd.CurrentCameraType.MultiTranslate(useCameraViewStateSetting, (ct, vpv) => Tuple.Create(ct, vpv?.Error == null && vpv?.Value?.startData != null));
      cameraStateHook = isCameraInSpectorMode.Bind((uv) => {
        ViewStateChanged(uv);
      });
    }

    private void ViewStateChanged(Tuple<CameraType, bool> uv)
    {
      // While the view is controlled, the layer is left as it is; the camera type only matters
      // when the view is not controlled.
      if (uv.Item2)
      {
        if (isInControlledMode == true)
          return;

        isInControlledMode = true;
        atc.Enable();
        return;
      }
      else
      {
        if(isInControlledMode != false)
          atc.Disable();

        isInControlledMode = false;
      }

      // Third-person cameras put the avatar on the spectator-only layer, while perspective and
      // orthographic views use the invisible avatar layer. Any unlisted camera type throws.
      switch (uv.Item1)
      {
        case CameraType.Perspective:
          gameObject.SetLayerRecursive(Layers.InvisibleAvatarLayer);
          break;
        case CameraType.ThirdPersonShooter:
          gameObject.SetLayerRecursive(Layers.OnlyInSpectator);
          break;
        case CameraType.ThirdPersonRPG:
          gameObject.SetLayerRecursive(Layers.OnlyInSpectator);
          break;
        case CameraType.OrthoTopDown:
          gameObject.SetLayerRecursive(Layers.InvisibleAvatarLayer);
          break;
        case CameraType.OrthoLeftToRight:
          gameObject.SetLayerRecursive(Layers.InvisibleAvatarLayer);
          break;
        case CameraType.OrthoFrontToBack:
          gameObject.SetLayerRecursive(Layers.InvisibleAvatarLayer);
          break;
        default:
          throw new NotImplementedException($"Unexpected cameratype at LocalUserAvatarTransparencyController.ViewStateChanged: {uv.Item1}");
      }
    }

    private void OnDestroy()
    {
      cameraStateHook?.Dispose();
      cameraStateHook = null;
    }
  }
}
