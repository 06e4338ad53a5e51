/*
 * Builds the camera choices for a dropdown and keeps them current. Awake creates a NotifyList of
 * SelectableDeviceData and publishes a translated copy under "CameraOptions". The list always
 * starts with a "None" entry. UpdateCamOptions asks the RTC context for video inputs and rebuilds
 * the list on the main thread. Entering AR mode cuts the list back to "None". Dispose stops
 * further fetches and removes the AR subscription.
 */
namespace Velletra.UI.Content.TopRibbon {

    using Velletra.Base.Core;
    using Velletra.Base.Settings;
    using Velletra.EngineConnector;
    using System;
    using UnityEngine;

    public class CameraDropdownBindings : MenuBindingsAttachment, IDisposable {

        /// <summary>
        /// Set only by Dispose; once true, UpdateCamOptions returns without starting a new fetch.
        /// </summary>
        private bool shutDown;

        /// <summary>
        /// Source list for the dropdown, always ordered as "None" followed by the cameras that
        /// match the name filter.
        /// </summary>
        private NotifyList<SelectableDeviceData> camOptions;

        private void Awake() {
            camOptions = new NotifyList<SelectableDeviceData>();

            // Wraps each SelectableDeviceData in a dropdown option; newList.Result is what gets
            // bound to the menu.
            var newList = new NotifyListTranslator<SelectableDeviceData, SelectableDeviceDropdownOption>(camOptions, device => new SelectableDeviceDropdownOption(device));

            // Create the subscriptions:
            elementLists["CameraOptions"] = newList.Result;

            AddDefaultCamOption();
            UpdateCamOptions();

            // If we shift to 2D AR, clear our options
            Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.ChangedEvent += CurrentDisplayIs2DArOnChangedEvent;
            // Ties Dispose to this component's destruction so the AR mode handler drops its
            // reference to this handler.
            this.DisposeOnDestroy(this);
        }

        private void CurrentDisplayIs2DArOnChangedEvent(bool newValue, bool oldValue) {
            // Only switching into AR clears the list; leaving AR does not refill it until
            // UpdateCamOptions runs again.
            if(newValue) {
                camOptions.Clear();
                AddDefaultCamOption();
            }
        }

        public void UpdateCamOptions() {
            if (shutDown) return;
            
            Singletons.SessionController().RtcContext.FetchVideoInputOptions(opts =>
            {
                // The list is rebuilt through the main-thread scheduler, whichever thread delivers
                // the fetched options.
                Singletons.Scheduler().ExecInMainThread(() =>
                {
                    // The list is cleared and "None" re-added on every rebuild, so repeated calls
                    // never stack duplicate entries.
                    camOptions.Clear();
                    AddDefaultCamOption();

                    // No camera options in AR mode
                    if (Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value) return;

                    foreach (var opt in opts) {
                        // The prefix is nine characters long; Substring drops it and the final
                        // character, so "Camera: 'Front'" becomes "Front".
                        if (opt.Name.ToLowerInvariant().StartsWith("camera: '")) {
                            var optName = opt.Name.Substring(9, opt.Name.Length - 9 - 1);

                            var newDevDat = new SelectableDeviceData {
                                Name = optName,
                                Selected = UserSettings.Instance.VideoCameraInputDeviceSelection.Translating(dev => dev == opt.ToJson()),
                                Model = () => {
                                    UserSettings.Instance.VideoCameraInputDeviceSelection.Value = opt.ToJson();
                                    Singletons.SessionController().LocalCommUser.Value.UpdateLocalUserCameraStreamState(true);
                                },
                            };

                            camOptions.Add(newDevDat);
                        }
                    }
                }, nameof(UpdateCamOptions));
            });
        }

        /// <summary>
        /// "None" counts as selected while the stored selection is null or empty; picking it clears
        /// the selection and switches the camera stream off.
        /// </summary>
        private void AddDefaultCamOption() {
            // Add 'None' entry
            var na = new SelectableDeviceData {
                Name = "None",
                Selected = UserSettings.Instance.VideoCameraInputDeviceSelection.Translating(string.IsNullOrEmpty),
                Model = () =>
                {
                    // Disengage camera
                    UserSettings.Instance.VideoCameraInputDeviceSelection.Value = null;
                    Singletons.SessionController().LocalCommUser.Value.UpdateLocalUserCameraStreamState(false);
                },
            };

            camOptions.Add(na);
        }

        public void Dispose() {
            // Set before unsubscribing, so later UpdateCamOptions calls do nothing.
            shutDown = true;
            Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.ChangedEvent -= CurrentDisplayIs2DArOnChangedEvent;
        }
    }
}
