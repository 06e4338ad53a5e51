/*
 * Watches the floor calibration state while this dialog is open. Setup subscribes to state changes
 * and arranges to unsubscribe on destroy. Any state other than manual calibration closes the
 * dialog. A switch to automatic calibration also opens the automatic calibration dialog at the top
 * left, in spatial or screen form depending on the context.
 */
using System;
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class DialogManuallyCalibrateFloor : MenuBindingsAttachment, IDialog
    {
        IContextAccessor context;
        Action onCloseDialog;

        public void Setup(IContextAccessor c)
        {
            context = c;

            Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.ChangedEvent += ShowingCalibrationOptionsOnChangedEvent;
            DisposableDestructionHelpers.ExecOnDestroy(this, () => Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.ChangedEvent -= ShowingCalibrationOptionsOnChangedEvent);
        }

        public void CalibrateAutomatically(VelletraPointerEvent cpe)
        {
            // The state is set before AutoCalibrate is called, so the change handler has already
            // closed this dialog and opened the automatic one.
            Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.Value = ARDataContainer.FloorCalibrationState.AutomaticallyCalibrating;
            DeviceBasedInterfaceProvider.ArPlanesManager.AutoCalibrate();
        }

        void ShowingCalibrationOptionsOnChangedEvent(ARDataContainer.FloorCalibrationState newValue, ARDataContainer.FloorCalibrationState oldValue)
        {
            if (newValue != ARDataContainer.FloorCalibrationState.ManuallyCalibrating)
            {
                onCloseDialog?.Invoke();
            }

            if (newValue == ARDataContainer.FloorCalibrationState.AutomaticallyCalibrating)
            {
                // Uses the context stored by Setup, so Setup must have run first.
                if (context.IsVr())
                {
                    DialogHelper.CreateFor.Spatial.AutomaticFloorCalibration(context, "AutomaticFloorCalibration", CanvasContainers.ContainerEnum.TopLeft);
                }
                else
                {
                    DialogHelper.CreateFor.Screen.AutomaticFloorCalibration(context, "AutomaticFloorCalibration", CanvasContainers.ContainerEnum.TopLeft);
                }
            }
        }

        public void DialogSetup(Action closeDialog)
        {
            onCloseDialog = closeDialog;
        }
    }
}
