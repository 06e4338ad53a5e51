/*
 * Fills the capture menu with one tile per capture option fetched from an IMultiCapturer. Setup
 * stores the capturer and the success callback, creates the tile list and the loading flag, and
 * starts an asynchronous refresh. RefreshCaptureMenu runs the same refresh again later. Each tile
 * wraps one option and configures its CaptureMenuEntryBindings only once the UI element exists.
 */
using System.Linq;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content.Capture_Menu
{
    public class CaptureMenuBindings : MenuBindingsAttachment
    {
        
        
        private ISetting<bool> loading;
        private NotifyList<CaptureMenuOption> captureTiles;
        private IMultiCapturer capturer;
        private System.Action<string> handleSuccessfulCapture;
        
        public void Setup(IMultiCapturer capturer, System.Action<string> handleSuccessfulCapture)
        {
            this.capturer = capturer;
            this.handleSuccessfulCapture = handleSuccessfulCapture;
            
            // The list and the loading flag must exist before RefreshMenu runs, since it clears
            // and sets them straight away.
            captureTiles = new NotifyList<CaptureMenuOption>();
            elementLists["CaptureTiles"] = captureTiles;
            
            loading = new Setting<bool>(true);
            bools["Loading"] = loading;

            textures["LoadingSpinnerGif"] = AssetsAccessor.GetLoadingSpinner();
            
            // RefreshMenu is async void, so Setup returns before any options arrive, and the
            // spinner shows in the meantime.
            RefreshMenu(capturer);
        }

        public void RefreshCaptureMenu()
        {
            RefreshMenu(capturer);
        }

        /// <summary>
        /// The tile list is cleared right away and rebuilt from the fetched options once they
        /// arrive.
        /// </summary>
        private async void RefreshMenu(IMultiCapturer capturer)
        {
            captureTiles.Clear();
            loading.Value = true;
            
            DebugOutput.Info("Refreshing menu!");

            var result = await capturer.GetCaptureOptions();
            DebugOutput.Info("Refresh finished, got " + result?.Options.Count + " options");

            // A null result leaves Loading true and the list empty, so the spinner stays until a
            // later refresh succeeds.
            if (result == null)
                return;
            
            loading.Value = false;

            foreach (var option in result.Options)
            {
                DebugOutput.Info("Adding capture option " + option.Id + " with availability " + option.Availability);
                var containerOption = new CaptureMenuOption(option, capturer, handleSuccessfulCapture);
                captureTiles.Add(containerOption);
            }
        }
        
        /// <summary>
        /// Element descriptor for one tile: it keeps what the entry needs and hands it over in
        /// ElementBuilt, once the tile's game object has been created.
        /// </summary>
        private class CaptureMenuOption : IVelletraElement
        {
            private readonly CaptureOption option;
            private readonly IMultiCapturer capturer;
            private readonly System.Action<string> handleSuccessfulCapture;

            public CaptureMenuOption(CaptureOption option, IMultiCapturer capturer, System.Action<string> handleSuccessfulCapture)
            {
                this.option = option;
                this.capturer = capturer;
                this.handleSuccessfulCapture = handleSuccessfulCapture;
            }


            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<CaptureMenuEntryBindings>().Setup(option, capturer, handleSuccessfulCapture);
            }
        }
    }
}
