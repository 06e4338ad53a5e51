/*
 * Builds the instruction text for placing an item on the floor or on an object, worded for touch
 * or mouse and showing progress through a batch. It also lets the user cancel and return to
 * explicit mode.
 */
using System;
using Velletra.Base.Settings;

namespace Velletra.UI.Content
{
    public class DialogSplat : MenuBindingsAttachment, IDialog
    {
        public bool ExpectedShutdown;
        private Action onCloseDialog;
        
        public void Setup(int remainingSplatCount, int totalSplatCount, bool tagMode)
        {
            var action = DeviceInfo.Info.HasTouch ? "Tap" : "Click";
            var repeat = DeviceInfo.Info.HasTouch ? "" : " Press SHIFT to repeat insert. ";
            // Progress is shown only for batches of more than one; for example, 3 remaining of 5
            // gives "2 of 5.".
            var counter = totalSplatCount > 1 ? $"{totalSplatCount - remainingSplatCount} of {totalSplatCount}." : "";
            var onType = tagMode ? "an object" : "the floor";
            strings["DeviceText"] = new Setting<string>($"{action} anywhere on {onType} to insert.{repeat}{counter}");
        }

        
        public void CancelSplat(VelletraPointerEvent cpe)
        {
            // The flag is set before closing, so it already reads true when the close callback
            // runs.
            ExpectedShutdown = true;
            onCloseDialog?.Invoke();
            Singletons.DesktopScenePointerContext().Get<ModeController>().ReturnToExplicitMode();
        }

        public void DialogSetup(Action closeDialog) => onCloseDialog = closeDialog;
    }
}
