/*
 * Implements IRtcSystem by forwarding each call to RtcSystemNativeInterop. Strings and device
 * descriptors are converted into native-form wrappers that live only for the duration of the call.
 * Initialize hands the callback to RtcSystemNativeCallbackFunctionProvider and passes the native
 * side a table of that provider's static methods, so native events return through them. Shutdown
 * stops the native side before detaching that static callback. Images for the image video source
 * are passed either as pinned managed arrays or as existing unmanaged pointers.
 */
using System;
using Velletra.Base.Core;
using Velletra.Base.Graphics;
using Velletra.Base.Settings;
using Velletra.RtcCommon;
using UnityEngine;

namespace Velletra.EngineConnector
{
    public class RtcSystemNative : IRtcSystem
    {
        IRtcSystemCallback cb;

        /// <summary>
        /// Starts at 1, and the post-increment returns 1, 2, 3 and so on; in the default unchecked
        /// context it wraps to int.MinValue after int.MaxValue.
        /// </summary>
        int uniqueRequestId = 1;
        public int NextUniqueRequestId() { return uniqueRequestId++; }

        /// <summary>
        /// Always the same fixed id, whatever device this runs on.
        /// </summary>
        public string GetDeviceId() => "NativeTest";

        public void Initialize(IRtcSystemCallback callback, RtcModeEnum sendMode, RtcModeEnum recvMode, RtcInputSource initialAudioInput, RtcOutputSink initialAudioOutput, RtcInputSource initialVideoInput, string fmLicenseKey)
        {
            this.cb = callback;

            // The function table below holds only static provider methods, so the callback object
            // is stored in the provider for those methods to reach.
            RtcSystemNativeCallbackFunctionProvider.AssignStaticActualCallback(callback);

            // Each entry maps one native event to the provider method of the same purpose. The
            // table covers diagnostics, request responses, device lists, remote user presence,
            // status reports and video frames.
            RtcSystemNativeCallbackInterop callbackFuncs = new RtcSystemNativeCallbackInterop()
            {
                debugMessageCb = RtcSystemNativeCallbackFunctionProvider.DebugMessage,
                failureCb = RtcSystemNativeCallbackFunctionProvider.Failure,

                requestRtcAuthorizationCb = RtcSystemNativeCallbackFunctionProvider.RequestRtcAuthorization,
                responseAudioSourceEnabledCb = RtcSystemNativeCallbackFunctionProvider.ResponseAudioSourceEnabled,
                responseChangeAudioInputDeviceCb = RtcSystemNativeCallbackFunctionProvider.ResponseChangeAudioInputDevice,
                responseChangeAudioOutputDeviceCb = RtcSystemNativeCallbackFunctionProvider.ResponseChangeAudioOutputDevice,
                responseChangeVideoInputDeviceCb = RtcSystemNativeCallbackFunctionProvider.ResponseChangeVideoInputDevice,
                responseAvailableAudioInputsCb = RtcSystemNativeCallbackFunctionProvider.ResponseAvailableAudioInputs,
                responseAvailableAudioOutputsCb = RtcSystemNativeCallbackFunctionProvider.ResponseAvailableAudioOutputs,
                responseAvailableVideoInputsCb = RtcSystemNativeCallbackFunctionProvider.ResponseAvailableVideoInputs,

                reportRemoteUserEntryCb = RtcSystemNativeCallbackFunctionProvider.ReportRemoteUserEntry,
                reportRemoteUserExitCb = RtcSystemNativeCallbackFunctionProvider.ReportRemoteUserExit,
                reportLocalStatusCb = RtcSystemNativeCallbackFunctionProvider.ReportLocalStatus,
                reportRemoteStatusCb = RtcSystemNativeCallbackFunctionProvider.ReportRemoteStatus,

                reportVideoStreamImageCb = RtcSystemNativeCallbackFunctionProvider.ReportVideoStreamImage
            };



            // Each wrapper is disposed when the using blocks end, right after the native
            // Initialize returns, so the pointers it holds are valid only during that call.
            using (var initialAudioInputInterop = NativeInteropTypeConverters.ToNative(initialAudioInput))
            using (var initialAudioOutputInterop = NativeInteropTypeConverters.ToNative(initialAudioOutput))
            using (var initialVideoInputInterop = NativeInteropTypeConverters.ToNative(initialVideoInput))
            using (var fmLicenseKeyMSU8S = MarshalHelpers.ToMarshalledPtr(fmLicenseKey))
            {
                // The enum modes cross the boundary as plain ints.
                RtcSystemNativeInterop.Initialize(callbackFuncs, (int)sendMode, (int)recvMode, initialAudioInputInterop, initialAudioOutputInterop, initialVideoInputInterop, fmLicenseKeyMSU8S.Ptr);
            }
        }


        public void Shutdown()
        {
            RtcSystemNativeInterop.Shutdown();
            // Runs after the native shutdown so the static callback is cleared only once the
            // native side has stopped.
            RtcSystemNativeCallbackFunctionProvider.AssignStaticActualCallback(null);
        }

        /// <summary>
        /// Three string pointers and one access-info struct are marshalled and released together
        /// when the call returns.
        /// </summary>
        public void LocalUserEnter(string localConnectionId, string localUserId, string clientId, RtcAccessInfo accessInfo, RtcModeEnum sendPermitted, RtcModeEnum recvPermitted)
        {
            using (var localConnectionIdMSU8S = MarshalHelpers.ToMarshalledPtr(localConnectionId))
            using (var localUserIdMSU8S = MarshalHelpers.ToMarshalledPtr(localUserId))
            using (var clientIdMSU8S = MarshalHelpers.ToMarshalledPtr(clientId))
            using (var accessInfoNative = NativeInteropTypeConverters.ToNative(accessInfo))
            {
                RtcSystemNativeInterop.LocalUserEnter(localConnectionIdMSU8S.Ptr, localUserIdMSU8S.Ptr, clientIdMSU8S.Ptr, accessInfoNative, (int)sendPermitted, (int)recvPermitted);
            }
        }

        public void UpdatePermittedModes(RtcModeEnum sendPermitted, RtcModeEnum recvPermitted)
        {
            // Only the int values of the enums are passed; no native wrappers are needed.
            RtcSystemNativeInterop.UpdatePermittedModes((int)sendPermitted, (int)recvPermitted);
        }

        public void LocalUserExit()
        {
            RtcSystemNativeInterop.LocalUserExit();
        }

        public void SetSelfMuting(bool muteSelf)
        {
            RtcSystemNativeInterop.SetSelfMuting(muteSelf);
        }


        public void SetInputGain(float gain)
        {
            RtcSystemNativeInterop.SetInputGain(gain);
        }

        public void ChangeAudioSourceEnabled(bool setEnabled, int requestId)
        {
            // The requestId is passed through to the native side alongside the request.
            RtcSystemNativeInterop.ChangeAudioSourceEnabled(setEnabled, requestId);
        }

        public void SetOutputGain(string remoteConnectionId, float gain)
        {
            using (var remoteConnectionIdMSU8S = MarshalHelpers.ToMarshalledPtr(remoteConnectionId))
            {
                RtcSystemNativeInterop.SetOutputGain(remoteConnectionIdMSU8S.Ptr, gain);
            }
        }

        /// <summary>
        /// The quality level is passed unchecked; any range limit is up to the native side.
        /// </summary>
        public void SetReceiveQuality(string remoteConnectionId, int maxQualityLevel)
        {
            using (var remoteConnectionIdMSU8S = MarshalHelpers.ToMarshalledPtr(remoteConnectionId))
            {
                RtcSystemNativeInterop.SetReceiveQuality(remoteConnectionIdMSU8S.Ptr, maxQualityLevel);
            }
        }

        /// <summary>
        /// As in Initialize, the native form of the device exists only for this one call.
        /// </summary>
        public void ChangeAudioInput(RtcInputSource input, int requestId)
        {
            using (var inputInterop = NativeInteropTypeConverters.ToNative(input))
            {
                RtcSystemNativeInterop.ChangeAudioInput(inputInterop, requestId);
            }
        }

        public void ChangeAudioOutput(RtcOutputSink output, int requestId)
        {
            using (var outputInterop = NativeInteropTypeConverters.ToNative(output))
            {
                RtcSystemNativeInterop.ChangeAudioOutput(outputInterop, requestId);
            }
        }

        public void ChangeVideoInput(RtcInputSource input, int requestId)
        {
            using (var inputInterop = NativeInteropTypeConverters.ToNative(input))
            {
                RtcSystemNativeInterop.ChangeVideoInput(inputInterop, requestId);
            }
        }

        public void RequestAudioInputs()
        {
            RtcSystemNativeInterop.RequestAudioInputs();
        }

        public void RequestAudioOutputs()
        {
            RtcSystemNativeInterop.RequestAudioOutputs();
        }

        public void RequestVideoInputs()
        {
            RtcSystemNativeInterop.RequestVideoInputs();
        }

        public void RequestPollStatus()
        {
            RtcSystemNativeInterop.RequestPollStatus();
        }

        public void NotifyVideoStreamImageProcessed(string connectionId, int frame)
        {
            using (var connectionIdMSU8S = MarshalHelpers.ToMarshalledPtr(connectionId))
            {
                // The frame number identifies which reported video image has been consumed for
                // this connection.
                RtcSystemNativeInterop.NotifyVideoStreamImageProcessed(connectionIdMSU8S.Ptr, frame);
            }
        }

        public void ProvideImageToImageVideoSource(IImage2D image)
        {
            ConvertImageAndProvideToImageVideoSource(image);
        }

        /// <summary>
        /// A managed Image2D buffer is pinned with fixed so the garbage collector cannot move it
        /// while native code reads it; the pointer is valid only inside that block. An
        /// Image2DUnmanaged already owns a stable pointer and is passed directly. Any other
        /// IImage2D type matches neither branch and is silently skipped.
        /// </summary>
        unsafe void ConvertImageAndProvideToImageVideoSource(IImage2D image)
        {
            if (image is Image2D img2D)
            {
                fixed (void* ptr = img2D.ImageData)
                {
                    var IntPtr = new IntPtr(ptr);
                    RtcSystemNativeInterop.ProvideImageToImageVideoSource(image.Resolution.x, image.Resolution.y, IntPtr);
                }
            }
            else if (image is Image2DUnmanaged imgUn)
            {
                RtcSystemNativeInterop.ProvideImageToImageVideoSource(image.Resolution.x, image.Resolution.y, imgUn.ImageDataPtr);
            }
        }

        /// <summary>
        /// Reports no direct video support, and GetDirectVideo returns null for every connection.
        /// </summary>
        public bool DirectVideoSupport => false;

        public IReadonlySetting<object> GetDirectVideo(string connectionId) => null;
    }
}
