/*
 * Fills the menu's bindings for a connecting screen: a fixed status text, a spinner texture, and a
 * spinner flag switched on by a delayed scheduler callback. Cancelling exits and logs out.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ConnectingMenu : MenuBindingsAttachment
    {
        void Awake()
        {
            strings["ConnectingBoundText"] = new Setting<string>("Connecting to PriraVik ...");

            // Starts false, so the spinner stays hidden until the scheduled callback flips this
            // same Setting object.
            var showSpinner = new Setting<bool>(false);
            Singletons.Scheduler().ExecInMainThreadAfterDelay(1, () => showSpinner.Value = true, nameof(Awake));
            bools["ShowLoadingSpinner"] = showSpinner;
            
            textures["LoadingSpinnerGif"] = AssetsAccessor.GetLoadingSpinner();
        }
        
        public void CancelBoundModel(VelletraPointerEvent cpe) =>
            SessionActions.ExitAndLogout();
    }
}
