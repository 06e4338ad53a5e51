/*
 * Shows the automatic floor-calibration dialog and closes it once the shared floor-picking state
 * leaves automatic calibration. When that state becomes manual calibration, it opens the manual
 * calibration dialog. Setup subscribes to the state and keeps the context that the manual dialog
 * needs. DialogSetup supplies the close callback, and without it the state change still runs but
 * nothing closes.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;
using Velletra.RtcCommon;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
    public class DialogAutomaticallyCalibrateFloor : MenuBindingsAttachment, IDialog
    {
        IContextAccessor context;

        public void Setup(IContextAccessor c)
        {
            context = c;

            Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.ChangedEvent += ShowingCalibrationOptionsOnChangedEvent;
            // Unsubscribes when the component is destroyed, so the shared container stops calling
            // into a dialog that no longer exists.
            this.ExecOnDestroy(() => Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.ChangedEvent -= ShowingCalibrationOptionsOnChangedEvent);
        }

        private void ShowingCalibrationOptionsOnChangedEvent(ARDataContainer.FloorCalibrationState newValue, ARDataContainer.FloorCalibrationState oldValue)
        {
            if (newValue != ARDataContainer.FloorCalibrationState.AutomaticallyCalibrating)
            {
                // Closing happens before the manual dialog opens, so a switch from automatic to
                // manual first dismisses this dialog and then shows its replacement.
                onCloseDialog?.Invoke();
            }

            if (newValue == ARDataContainer.FloorCalibrationState.ManuallyCalibrating)
            {
                // VR contexts get a spatial dialog; all others get a screen dialog placed at the
                // top left.
                if (context.IsVr())
                    DialogHelper.CreateFor.Spatial.ManualFloorCalibration(context, "ManualFloorCalibration");
                else
                    DialogHelper.CreateFor.Screen.ManualFloorCalibration(context, "ManualFloorCalibration", CanvasContainers.ContainerEnum.TopLeft);
            }
        }

        public void CalibrateManually() => Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.Value = ARDataContainer.FloorCalibrationState.ManuallyCalibrating;

        Action onCloseDialog = null;
        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
