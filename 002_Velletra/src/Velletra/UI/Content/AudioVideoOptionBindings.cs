/*
 * Binds the audio and video preferences menu. Awake builds dropdown lists for microphones, outputs
 * and cameras, each starting with a null-valued default entry and filled by asynchronous RTC
 * fetches. It then binds the current selections directly to the user settings. A camera-selection
 * listener is attached in Awake and removed in Dispose, which is tied to this component's
 * destruction.
 */
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.Holo;
using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class AudioVideoOptionBindings: MenuBindingsAttachment, System.IDisposable
    {
        public void Dispose()
        {
            // Undoes the subscription made in Awake, so the static handler stops firing after this
            // menu is destroyed.
            Velletra.EngineConnector.UserSettings.Instance.VideoCameraInputDeviceSelection.ChangedEvent -= VideoCameraInputDeviceSelectionOnChangedEvent;
        }

        void Awake()
        {
            var prefs = Velletra.EngineConnector.UserSettings.Instance;

            // This binds the preference itself, so toggling it in the menu writes straight to user
            // settings.
            changeableBools["MuteByDefault"] = prefs.DefaultRoomMute;

            bools["HasOutputSwitching"] = new Setting<bool>(DeviceInfo.Info.HasAudioOutputSwitching);
            bools["HasInputSwitching"] = new Setting<bool>(true);
            bools["HasCameraSwitching"] = new Setting<bool>(DeviceInfo.Info.HasStreamSources);

            var inputOptions = new NotifyList<DropdownOption>();
            // The null value stands for "use the system default". It is the only entry if the RTC
            // context is missing or the fetch returns nothing.
            inputOptions.Add(new DropdownOption(null, "Use Default"));
            // Options arrive in a callback that may run after the list has been registered below,
            // so entries are appended to the same list object whenever it fires.
            Singletons.SessionController().RtcContext?.FetchAudioInputOptions((opts) =>
            {
                foreach (var o in opts)
                {
                    inputOptions.Add(new DropdownOption(o.ToJson(), o.Name));
                }
            });
            dropdownItemLists["Microphones"] = inputOptions;

            var outputOptions = new NotifyList<DropdownOption>();
            outputOptions.Add(new DropdownOption(null, "Use Default"));
            // Output options are only fetched on devices that support output switching. Otherwise
            // only the default entry remains.
            if (DeviceInfo.Info.HasAudioOutputSwitching)
            {
                Singletons.SessionController().RtcContext?.FetchAudioOutputOptions((opts) =>
                {
                    foreach (var o in opts)
                    {
                        outputOptions.Add(new DropdownOption(o.ToJson(), o.Name));
                    }
                });
            }
            dropdownItemLists["Outputs"] = outputOptions;

            var videoInputOptions = new NotifyList<DropdownOption>();
            videoInputOptions.Add(new DropdownOption(null, "None"));
            if (DeviceInfo.Info.HasStreamSources)
            {
                Singletons.SessionController().RtcContext?.FetchVideoInputOptions((opts) =>
                {
                    foreach (var o in opts)
                    {
                        // Only sources whose names start, ignoring case, with the 9-character
                        // prefix camera: ' are kept.
                        if (o.Name.ToLowerInvariant().StartsWith("camera: '"))
                        {
                            // Drops the 9-character prefix and one trailing character. For
                            // example, camera: 'Front' (15 characters) becomes Front (length 15 -
                            // 10 = 5).
                            var name = o.Name.Substring(9, o.Name.Length - 10);
                            videoInputOptions.Add(new DropdownOption(o.ToJson(), name));
                        }
                    }
                });
            }
            dropdownItemLists["Cameras"] = videoInputOptions;

            dropdownValues["CurrMicrophone"] = prefs.AudioInputDeviceSelection;
            dropdownValues["CurrOutput"] = prefs.AudioOutputDeviceSelection;
            dropdownValues["CurrCamera"] = prefs.VideoCameraInputDeviceSelection;

            prefs.VideoCameraInputDeviceSelection.ChangedEvent += VideoCameraInputDeviceSelectionOnChangedEvent;

            DisposableDestructionHelpers.DisposeOnDestroy(this, this);
        }

        /// <summary>
        /// Writes the received value back into the same setting. A null value, the "None" entry,
        /// also turns off the local user's camera stream, and every step of that chain tolerates
        /// missing objects.
        /// </summary>
        private static void VideoCameraInputDeviceSelectionOnChangedEvent(string newValue, string oldValue)
        {
            if (newValue == null)
            {
                Velletra.EngineConnector.UserSettings.Instance.VideoCameraInputDeviceSelection.Value = null;

                Singletons.SessionController()?.LocalCommUser?.Value?.UpdateLocalUserCameraStreamState(false);
            }
            else
            {
                Velletra.EngineConnector.UserSettings.Instance.VideoCameraInputDeviceSelection.Value = newValue;
            }
        }
    }
}
