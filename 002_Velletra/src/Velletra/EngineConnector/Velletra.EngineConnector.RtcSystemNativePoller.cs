/*
 * A Unity component that implements IRtcSystem by forwarding calls to
 * RtcSystemNativePollerInterop, with device and access descriptors serialized to JSON strings.
 * Events travel in the other direction by polling. Initialize starts a coroutine that repeatedly
 * pulls JSON update strings, and HandleUpdate deserializes each one and dispatches its non-null
 * parts to the stored IRtcSystemCallback. Video frames arrive as metadata in an update, and the
 * pixel pointer is fetched by a separate interop call. In the interop class shown here every
 * method body is empty, PollForUpdates returns an empty string and GetVideoStreamImageData returns
 * IntPtr.Zero.
 */
using System;
using System.Collections;
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.EngineConnector
{
    public class RtcSystemNativePoller : MonoBehaviour, IRtcSystem
    {
        /// <summary>
        /// Kept so Shutdown can stop the exact coroutine that Initialize started.
        /// </summary>
        Coroutine pollingCoroutine = null;
        /// <summary>
        /// Receives every event decoded by HandleUpdate; it is null until Initialize assigns it.
        /// </summary>
        IRtcSystemCallback rtcCallback = null;

        void Start()
        {

        }


        /// <summary>
        /// Always 0, so every request sent through this class carries the same id and responses
        /// cannot be told apart by id.
        /// </summary>
        public int NextUniqueRequestId() => 0;

        /// <summary>
        /// A fixed device id, returned whatever the actual platform is.
        /// </summary>
        public string GetDeviceId() => "WebGL";

        public void Initialize(IRtcSystemCallback callback, RtcModeEnum sendMode, RtcModeEnum recvMode, RtcInputSource initialAudioInput, RtcOutputSink initialAudioOutput, RtcInputSource initialVideoInput, string fmLicenseKey)
        {
            // Unity's StartCoroutine runs the loop immediately up to its first yield. Any update
            // returned in that first pass would therefore reach HandleUpdate before rtcCallback is
            // assigned on the next line.
            pollingCoroutine = StartCoroutine(PollForUpdatesCoroutine());
            rtcCallback = callback;

            // Null audio devices only produce warnings; initialization continues and the null
            // values are still serialized and passed on.
            if (initialAudioInput == null)
            {
                Debug.Log("Warning: initialAudioInput is null");
            }
            if (initialAudioOutput == null)
            {
                Debug.Log("Warning: initialAudioOutput is null");
            }

            // Device descriptors cross as JSON strings, while the modes and license key are passed
            // as they are.
            RtcSystemNativePollerInterop.Initialize(sendMode, recvMode, JsonSerializerHelperRtcInputSource.Serialize(initialAudioInput), JsonSerializerHelperRtcOutputSink.Serialize(initialAudioOutput), JsonSerializerHelperRtcInputSource.Serialize(initialVideoInput), fmLicenseKey);
        }

        public void Shutdown()
        {
            RtcSystemNativePollerInterop.Shutdown();
            // Stops the polling loop after the interop shutdown, so no further updates are
            // dispatched to the callback.
            StopCoroutine(pollingCoroutine);
        }

        public void LocalUserEnter(string localConnectionId, string localUserId, string clientId, RtcAccessInfo rtcAccessInfo, RtcModeEnum sendPermitted, RtcModeEnum recvPermitted)
        {
            // Only the access info needs JSON serialization; the ids and modes are passed
            // directly.
            RtcSystemNativePollerInterop.LocalUserEnter(localConnectionId, localUserId, clientId, JsonSerializerHelperRtcAccessInfo.Serialize(rtcAccessInfo), sendPermitted, recvPermitted);
        }

        public void UpdatePermittedModes(RtcModeEnum sendPermitted, RtcModeEnum recvPermitted)
        {
            RtcSystemNativePollerInterop.UpdatePermittedModes(sendPermitted, recvPermitted);
        }

        public void LocalUserExit()
        {
            RtcSystemNativePollerInterop.LocalUserExit();
        }

        public void SetSelfMuting(bool muteSelf)
        {
            RtcSystemNativePollerInterop.SetSelfMuting(muteSelf);
        }

        public void SetInputGain(float gain)
        {
            RtcSystemNativePollerInterop.SetInputGain(gain);
        }

        public void ChangeAudioSourceEnabled(bool setEnabled, int requestId)
        {
            RtcSystemNativePollerInterop.ChangeAudioSourceEnabled(setEnabled, requestId);
        }

        public void SetOutputGain(string remoteConnectionId, float gain)
        {
            RtcSystemNativePollerInterop.SetOutputGain(remoteConnectionId, gain);
        }

        public void SetReceiveQuality(string remoteConnectionId, int maxQualityLevel)
        {
            RtcSystemNativePollerInterop.SetReceiveQuality(remoteConnectionId, maxQualityLevel);
        }

        public void ChangeAudioInput(RtcInputSource input, int requestId)
        {
            // Device changes carry the serialized descriptor plus the request id, and the answer
            // comes back later as a Response entry in a polled update.
            RtcSystemNativePollerInterop.ChangeAudioInput(JsonSerializerHelperRtcInputSource.Serialize(input), requestId);
        }

        public void ChangeAudioOutput(RtcOutputSink output, int requestId)
        {
            RtcSystemNativePollerInterop.ChangeAudioOutput(JsonSerializerHelperRtcOutputSink.Serialize(output), requestId);
        }

        public void ChangeVideoInput(RtcInputSource input, int requestId)
        {
            RtcSystemNativePollerInterop.ChangeVideoInput(JsonSerializerHelperRtcInputSource.Serialize(input), requestId);
        }

        public void RequestAudioInputs()
        {
            RtcSystemNativePollerInterop.RequestAudioInputs();
        }

        public void RequestAudioOutputs()
        {
            RtcSystemNativePollerInterop.RequestAudioOutputs();
        }

        public void RequestVideoInputs()
        {
            RtcSystemNativePollerInterop.RequestVideoInputs();
        }

        public void RequestPollStatus()
        {
            RtcSystemNativePollerInterop.RequestPollStatus();
        }

        /// <summary>
        /// No acknowledgement is sent back when a video frame has been consumed.
        /// </summary>
        public void NotifyVideoStreamImageProcessed(string connectionId, int frame)
        {
            /* Nothing to do here */
        }

        /// <summary>
        /// Always throws, so callers must not feed application-generated frames through this class.
        /// </summary>
        public void ProvideImageToImageVideoSource(IImage2D image)
        {
            throw new NotImplementedException("ProvideImageToImageVideoSource not implemented for RtcSystemNativePoller (webgl only?). Implement to permit application generated video streams.");
        }

        /// <summary>
        /// The echoed text is expected to come back in a polled update, where HandleUpdate logs it
        /// and does not pass it to the callback.
        /// </summary>
        public void EchoToNative(string str)
        {
            RtcSystemNativePollerInterop.EchoToJSLib(str);
        }

        /// <summary>
        /// One update object can carry several event kinds at once. These are independent if
        /// statements, not else-ifs, so every non-null member is dispatched in the fixed order
        /// written here. Echo, debug and failure come first, then authorization, request responses,
        /// device lists, remote entry and exit, status reports, video and externally stopped
        /// streams.
        /// </summary>
        void HandleUpdate(string jsonObjString)
        {
            // The polling loop never passes an empty string, but an empty input is still logged
            // and dropped here before deserialization.
            if (String.IsNullOrEmpty(jsonObjString))
            {
                Debug.LogError("[RtcSystemNativePoller] ERROR: Incoming JSON Poll Update Object is null or empty.");
                return;
            }

            // A null result means the text could not be deserialized; that case is logged in the
            // else branch and nothing is dispatched.
            var incomingJsonObj = JsonSerializerHelperRtcSystemJSONCallbackStruct.Deserialize(jsonObjString);

            if (incomingJsonObj != null)
            {
                // Echo replies are only logged and never forwarded to rtcCallback.
                if (incomingJsonObj.Echo != null)
                    Debug.Log($"[RtcSystemNativePoller] Received Echo with msg: {incomingJsonObj.Echo.Msg}");

                if (incomingJsonObj.DebugMessage != null)
                    rtcCallback.DebugMessage(incomingJsonObj.DebugMessage.Category, incomingJsonObj.DebugMessage.Msg);

                if (incomingJsonObj.Failure != null)
                    rtcCallback.Failure(incomingJsonObj.Failure.Location, incomingJsonObj.Failure.Message);


                // The authorization request carries no data; its presence alone triggers the
                // callback.
                if (incomingJsonObj.RequestRtcAuthorization != null)
                    rtcCallback.RequestRtcAuthorization();

                if (incomingJsonObj.ResponseAudioSourceEnabled != null)
                {
                    // Each Response callback gets a success flag, the original request id, the
                    // resulting state and an error message, all unpacked from the same sub-object.
                    rtcCallback.ResponseAudioSourceEnabled(incomingJsonObj.ResponseAudioSourceEnabled.ChangeSucceeded, incomingJsonObj.ResponseAudioSourceEnabled.RequestId, incomingJsonObj.ResponseAudioSourceEnabled.IsEnabled, incomingJsonObj.ResponseAudioSourceEnabled.ErrorMsg);
                }

                if (incomingJsonObj.ResponseChangeAudioInputDevice != null)
                {
                    rtcCallback.ResponseChangeAudioInputDevice(incomingJsonObj.ResponseChangeAudioInputDevice.ChangeSucceeded, incomingJsonObj.ResponseChangeAudioInputDevice.RequestId, incomingJsonObj.ResponseChangeAudioInputDevice.ActiveDevice, incomingJsonObj.ResponseChangeAudioInputDevice.ErrorMsg);
                }

                if (incomingJsonObj.ResponseChangeAudioOutputDevice != null)
                {
                    rtcCallback.ResponseChangeAudioOutputDevice(incomingJsonObj.ResponseChangeAudioOutputDevice.ChangeSucceeded, incomingJsonObj.ResponseChangeAudioOutputDevice.RequestId, incomingJsonObj.ResponseChangeAudioOutputDevice.ActiveDevice, incomingJsonObj.ResponseChangeAudioOutputDevice.ErrorMsg);
                }

                if (incomingJsonObj.ResponseChangeVideoInputDevice != null)
                {
                    rtcCallback.ResponseChangeVideoInputDevice(incomingJsonObj.ResponseChangeVideoInputDevice.ChangeSucceeded, incomingJsonObj.ResponseChangeVideoInputDevice.RequestId, incomingJsonObj.ResponseChangeVideoInputDevice.ActiveDevice, incomingJsonObj.ResponseChangeVideoInputDevice.ErrorMsg);
                }

                if (incomingJsonObj.ResponseAvailableAudioInputs != null)
                {
                    rtcCallback.ResponseAvailableAudioInputs(incomingJsonObj.ResponseAvailableAudioInputs.Sources);
                }

                if (incomingJsonObj.ResponseAvailableAudioOutputs != null)
                {
                    rtcCallback.ResponseAvailableAudioOutputs(incomingJsonObj.ResponseAvailableAudioOutputs.Sinks);
                }

                if (incomingJsonObj.ResponseAvailableVideoInputs != null)
                {
                    rtcCallback.ResponseAvailableVideoInputs(incomingJsonObj.ResponseAvailableVideoInputs.Sources);
                }


                if (incomingJsonObj.ReportRemoteUserEntry != null)
                {
                    // Entry reports the remote connection together with its mode, while exit
                    // carries only the connection id.
                    rtcCallback.ReportRemoteUserEntry(incomingJsonObj.ReportRemoteUserEntry.RemoteConnectionId, incomingJsonObj.ReportRemoteUserEntry.Mode);
                }

                if (incomingJsonObj.ReportRemoteUserExit != null)
                {
                    rtcCallback.ReportRemoteUserExit(incomingJsonObj.ReportRemoteUserExit.RemoteConnectionId);
                }

                if (incomingJsonObj.ReportLocalStatus != null)
                {
                    rtcCallback.ReportLocalStatus(incomingJsonObj.ReportLocalStatus.LocalUserReport);
                }

                if (incomingJsonObj.ReportRemoteStatus != null)
                {
                    rtcCallback.ReportRemoteStatus(incomingJsonObj.ReportRemoteStatus.RemoteUserReport);
                }

                if (incomingJsonObj.ReportVideoStreamImage != null)
                {
                    // The update carries only metadata, and the pixel pointer is fetched
                    // separately by connection id and frame index.
                    IntPtr imageDataPtr = RtcSystemNativePollerInterop.GetVideoStreamImageData(incomingJsonObj.ReportVideoStreamImage.ConnectionId, incomingJsonObj.ReportVideoStreamImage.FrameIndex);
                    // The image is built from the reported width and height together with that
                    // pointer, and no size check is made between them.
                    var image = new Image2DUnmanaged(new Int2(incomingJsonObj.ReportVideoStreamImage.Width, incomingJsonObj.ReportVideoStreamImage.Height), imageDataPtr);

                    rtcCallback.ReportVideoStreamImage(incomingJsonObj.ReportVideoStreamImage.ConnectionId, incomingJsonObj.ReportVideoStreamImage.FrameIndex, image);
                }

                if (incomingJsonObj.ReportStreamsStoppedExternally != null)
                {
                    // Only the presence of this member matters; none of its fields are read.
                    rtcCallback.ReportStreamStoppedExternally();
                }
            }
            else
            {
                Debug.LogError("[RtcSystemNativePoller] ERROR: Failed to deserialize JSON Poll Update Object.");
            }
        }

        /// <summary>
        /// Drains the queue without yielding while updates keep arriving. It waits only once a poll
        /// comes back empty, so a burst of updates is handled within one frame.
        /// </summary>
        IEnumerator PollForUpdatesCoroutine()
        {
            while (true)
            {
                var jsonUpdate = RtcSystemNativePollerInterop.PollForUpdates();

                if (string.IsNullOrEmpty(jsonUpdate))
                {
                    // Realtime waiting ignores Time.timeScale, so polling continues at about 30
                    // checks per second even while the game is paused.
                    yield return new WaitForSecondsRealtime(0.033f); // ~30hz
                    continue;
                }

                HandleUpdate(jsonUpdate);
            }
        }

        public bool DirectVideoSupport => false;

        public IReadonlySetting<object> GetDirectVideo(string connectionId) => null;
    }

    /// <summary>
    /// Static entry points that mirror the IRtcSystem calls in string and JSON form; each body
    /// shown here is empty or returns a fixed value.
    /// </summary>
    public class RtcSystemNativePollerInterop
    {
        public static string PollForUpdates()
        {
            // Always empty, so PollForUpdatesCoroutine only ever waits and HandleUpdate is never
            // reached.
            return "";
        }

        public static void EchoToJSLib(string strToEcho)
        {
        }

        public static void Initialize(RtcModeEnum sendMode, RtcModeEnum recvMode, string initialAudioInputJSON, string initialAudioOutputJSON, string initialVideoInputJSON, string fmLicenseKey)
        {
        }

        public static void Shutdown()
        {
        }

        public static void LocalUserEnter(string localConnectionId, string localUserId, string clientId, string accessInfo, RtcModeEnum sendMode, RtcModeEnum recvMode)
        {
        }

        public static void UpdatePermittedModes(RtcModeEnum sendMode, RtcModeEnum recvMode)
        {
        }

        public static void LocalUserExit()
        {
        }

        public static void SetSelfMuting(bool muteSelf)
        {
        }

        public static void SetInputGain(float gain)
        {
        }

        public static void ChangeAudioSourceEnabled(bool setEnabled, int requestId)
        {
        }

        public static void SetOutputGain(string remoteConnectionId, float gain)
        {
        }

        public static void SetReceiveQuality(string remoteConnectionId, int maxQual)
        {
        }

        public static void ChangeAudioInput(string inputJSON, int requestId)
        {
        }

        public static void ChangeAudioOutput(string outputJSON, int requestId)
        {
        }

        public static void ChangeVideoInput(string inputJSON, int requestId)
        {
        }

        public static void RequestAudioInputs()
        {
        }

        public static void RequestAudioOutputs()
        {
        }

        public static void RequestVideoInputs()
        {
        }

        public static void RequestPollStatus()
        {
        }

        public static IntPtr GetVideoStreamImageData(string connectionId, int frameIndex)
        {
            // Always a zero pointer, so any video image built from it would point at no data.
            return IntPtr.Zero;
        }
    }
}
