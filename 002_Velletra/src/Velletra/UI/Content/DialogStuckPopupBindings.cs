/*
 * Gives a stuck player a way back to the start, choosing the VR or desktop route from the pointer
 * event's context. It also offers a plain close.
 */
using System;

namespace Velletra.UI.Content
{
    public class DialogStuckPopupBindings : MenuBindingsAttachment, IDialog
    {
        private Action onShutdown;

        public void ReturnToHome(VelletraPointerEvent cpe)
        {
            if(cpe.Context.IsVr())
                SessionActions.ReturnVrToStart();
            else
                SessionActions.ReturnDesktopToStart();
            // Clears the walk strategy's collected stuck data after the player has been sent back.
            CameraMovementWalkStrategy.timedAverageStuck.ClearAllData();
            onShutdown?.Invoke();
        }

        public void Close() => onShutdown?.Invoke();


        public void DialogSetup(Action closeDialog) => onShutdown = closeDialog;
    }
}
