/*
 * Exposes the state and actions of the desktop camera and movement dropdown to the menu binding
 * system. Awake fills the inherited bools table with named flags: which movement mode or
 * orthographic camera is selected, whether a room policy allows each one, and two device flags.
 * Each selection flag is built from either the shared DesktopMovementState user setting or the
 * current camera type, then joined through AndSetting with notXrView. As a result, no mode reads
 * as selected while the spectator watches the XR camera. The public actions write
 * DesktopMovementState and set the spectator XR-camera flag to false, which is the source
 * notXrView is derived from.
 */
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;
using UnityEngine;
using Velletra.EngineConnector.CameraSystem;

namespace Velletra.UI.Content.TopRibbon
{
    public class ControlsDropdownBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Spectator setting owned by the device; every movement and ortho action below writes
        /// false to it.
        /// </summary>
        ISetting<bool> viewingXrCam;

        IReadonlySetting<CameraType> camType;
        /// <summary>
        /// Inverse of viewingXrCam, built once and shared by every selection flag so all of them
        /// follow the same source.
        /// </summary>
        TranslatingSetting<bool, bool> notXrView;

        void Awake()
        {
            //Cache or register references
            camType = Singletons.GlobalDataContainer().Get<CameraBehaviorData>().CurrentCameraType;
            viewingXrCam = Singletons.DeviceInitManager().Device.Spectator.SpectatorViewingXrCamera;

            // Must run before the selection flags below, which pass this field to AndSetting;
            // moving it later would hand them a null value.
            notXrView = viewingXrCam.Inverse();

            //Register state bindings
            bools["HasXRViewOptions"] = new Setting<bool>(DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatial);
            bools["Spatial"] = new Setting<bool>(false);

            bools["InArMode"] = Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode;

            // Each flag compares the movement state with one mode; for example, a state of
            // GroundWalkFPS makes only FpsWalkSelected true, and only while notXrView is true.
            bools["TpsWalkSelected"] = UserSettings.Instance.DesktopMovementState.Translating(ms => ms == DesktopMoveState.GroundWalkHigh).AndSetting(notXrView);
            bools["FpsWalkSelected"] = UserSettings.Instance.DesktopMovementState.Translating(ms => ms == DesktopMoveState.GroundWalkFPS).AndSetting(notXrView);
            bools["TpsCloseWalkSelected"] = UserSettings.Instance.DesktopMovementState.Translating(ms => ms == DesktopMoveState.GroundWalkOverShoulder).AndSetting(notXrView);
            bools["FpsFlatSelected"] = UserSettings.Instance.DesktopMovementState.Translating(ms => ms == DesktopMoveState.FlatMovement).AndSetting(notXrView);

            bools["FpsFlySelected"] = UserSettings.Instance.DesktopMovementState.Translating(ms => ms == DesktopMoveState.Fly).AndSetting(notXrView);

            // Each evaluation is handed to DisposeOnDestroy, so its lifetime ends with this
            // component; its LiveValue is bound below as a permission flag.
            var evalWalkHigh = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkHigh");
            evalWalkHigh.DisposeOnDestroy(this);

            var evalWalkFpsHigh = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFps");
            evalWalkFpsHigh.DisposeOnDestroy(this);

            var evalWalkShoulder = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkOverShoulder");
            evalWalkShoulder.DisposeOnDestroy(this);

            var evalWalkFlat = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFlat");
            evalWalkFlat.DisposeOnDestroy(this);

            var evalWalkFly = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:groundWalkFly");
            evalWalkFly.DisposeOnDestroy(this);

            bools["PermissionToWalk"] = evalWalkHigh.LiveValue;
            bools["PermissionToFpsWalk"] = evalWalkFpsHigh.LiveValue;
            bools["PermissionToShoulderWalk"] = evalWalkShoulder.LiveValue;
            bools["PermissionToFlat"] = evalWalkFlat.LiveValue;
            bools["PermissionToFly"] = evalWalkFly.LiveValue;

            // Ortho flags read CurrentCameraType instead of DesktopMovementState, and are still
            // gated by notXrView.
            bools["IsOrthoTop"] = camType.Translating(cct => cct == CameraType.OrthoTopDown).AndSetting(notXrView);
            bools["IsOrthoFront"] = camType.Translating(cct => cct == CameraType.OrthoFrontToBack).AndSetting(notXrView);
            bools["IsOrthoSide"] = camType.Translating(cct => cct == CameraType.OrthoLeftToRight).AndSetting(notXrView);

            var evalOrthoTop = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:orthoTop");
            evalOrthoTop.DisposeOnDestroy(this);

            var evalOrthoFront = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:orthoFront");
            evalOrthoFront.DisposeOnDestroy(this);

            var evalOrthoSide = RoleAndPermissionHelpers.EvaluateRoomPolicy("scene:playerMovement:desktop:orthoSide");
            evalOrthoSide.DisposeOnDestroy(this);

            bools["PermissionToOrthoTop"] = evalOrthoTop.LiveValue;
            bools["PermissionToOrthoFront"] = evalOrthoFront.LiveValue;
            bools["PermissionToOrthoSide"] = evalOrthoSide.LiveValue;
        }

        #region User - Interactions

        /// <summary>
        /// Returns the desktop user to the start position
        /// </summary>
        public void ResetPosition()
        {
            SessionActions.ReturnDesktopToStart();
        }

        /// <summary>
        /// Counterpart of ResetPosition for the XR user; it leaves the movement state and
        /// viewingXrCam unchanged.
        /// </summary>
        public void ResetXRPosition()
        {
            SessionActions.ReturnVrToStart();
        }

        /// <summary>
        /// Sets the movement mode and then clears viewingXrCam, which turns notXrView true so the
        /// matching selection flag can report the new mode.
        /// </summary>
        public void FpsWalk()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.GroundWalkFPS;
            viewingXrCam.Value = false;
        }

        public void TpsWalk()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.GroundWalkHigh;
            viewingXrCam.Value = false;
        }

        public void TpsCloseWalk()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.GroundWalkOverShoulder;
            viewingXrCam.Value = false;
        }

        public void FpsFlat()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.FlatMovement;
            viewingXrCam.Value = false;
        }

        public void FpsFly()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.Fly;
            viewingXrCam.Value = false;
        }

        /// <summary>
        /// The ortho actions also select the view through DesktopMovementState, while their
        /// selection flags come from the camera type.
        /// </summary>
        public void OrthoTop()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.OrthoTopDown;
            viewingXrCam.Value = false;
        }

        public void OrthoFront()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.OrthoFrontToBack;
            viewingXrCam.Value = false;
        }

        public void OrthoSide()
        {
            UserSettings.Instance.DesktopMovementState.Value = DesktopMoveState.OrthoLeftToRight;
            viewingXrCam.Value = false;
        }

        #endregion
    }
}
