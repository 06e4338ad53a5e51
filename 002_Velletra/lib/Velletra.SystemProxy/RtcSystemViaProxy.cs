/*
 * Keeps the three things a restarted proxy needs: the last CRtcInitialize, the last
 * CRtcLocalUserEnter and the mute flag. Initialize and LocalUserEnter record them, Shutdown and
 * LocalUserExit clear them, and SetSelfMuting overwrites the flag. Each time the proxy reports a
 * connected socket, handlers are attached that turn every S-message into the matching call on the
 * callback, and then the state is replayed. Calls whose answer the app waits for check the result
 * of Send and, if it fails, give that answer themselves at once, so callers always receive their
 * answers through the callback. Request ids come from a counter raised with Interlocked.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using Velletra.Base.Core;
using Velletra.Base.Graphics;
using Velletra.Base.Math;
using Velletra.Base.Net;
using Velletra.RtcCommon;

namespace Velletra.SystemProxy
{
    /// <summary>
    /// An <see cref="IRtcSystem"/> whose engine runs in the system proxy: each call is sent as a
    /// C-message, and the proxy's S-messages are handed to the callback on the socket's thread.
    /// After a reconnect the proxy is started again with the last initialisation, channel and mute
    /// state. While the proxy cannot be reached, device lists come back empty and device changes
    /// fail.
    /// </summary>
    public class RtcSystemViaProxy : IRtcSystem
    {
        const string NotConnected = "The system proxy is not connected.";

        readonly SystemProxyClientCommon proxy;
        /// <summary>
        /// Set by Initialize; S-messages that arrive before that are dropped by the ?. checks.
        /// </summary>
        IRtcSystemCallback cb;
        /// <summary>
        /// Starts at 1, so the first id handed out is 1.
        /// </summary>
        int uniqueRequestId = 1;
        CRtcInitialize lastInitialize;
        CRtcLocalUserEnter lastEnter;
        bool muted;

        public RtcSystemViaProxy(SystemProxyClientCommon proxy)
        {
            this.proxy = proxy ?? throw new ArgumentNullException(nameof(proxy));
            proxy.SocketConnectedEvent += OnSocketConnected;
        }

        void OnSocketConnected(NetGlobSocketTCP socket, bool isReconnect)
        {
            // Handlers are attached to the socket passed in on every connection event, before any
            // replay is sent.
            socket.GetReceiveEvent<SRtcDebugMessage>().Event += (m, a, p) => cb?.DebugMessage(m.Category, m.Message);
            socket.GetReceiveEvent<SRtcFailure>().Event += (m, a, p) => cb?.Failure(m.Location, m.Message);
            socket.GetReceiveEvent<SRtcRequestAuthorization>().Event += (m, a, p) => cb?.RequestRtcAuthorization();
            socket.GetReceiveEvent<SRtcResponseChangeAudioInputDevice>().Event += (m, a, p) => cb?.ResponseChangeAudioInputDevice(m.ChangeSucceeded, m.RequestId, m.ActiveDevice, m.ErrorMsg);
            socket.GetReceiveEvent<SRtcResponseChangeAudioOutputDevice>().Event += (m, a, p) => cb?.ResponseChangeAudioOutputDevice(m.ChangeSucceeded, m.RequestId, m.ActiveDevice, m.ErrorMsg);
            socket.GetReceiveEvent<SRtcResponseChangeVideoInputDevice>().Event += (m, a, p) => cb?.ResponseChangeVideoInputDevice(m.ChangeSucceeded, m.RequestId, m.ActiveDevice, m.ErrorMsg);
            // A null list in the message is replaced by an empty array before it reaches the
            // callback.
            socket.GetReceiveEvent<SRtcResponseAvailableAudioInputs>().Event += (m, a, p) => cb?.ResponseAvailableAudioInputs(m.Sources ?? new RtcInputSource[0]);
            socket.GetReceiveEvent<SRtcResponseAvailableAudioOutputs>().Event += (m, a, p) => cb?.ResponseAvailableAudioOutputs(m.Sinks ?? new RtcOutputSink[0]);
            socket.GetReceiveEvent<SRtcResponseAvailableVideoInputs>().Event += (m, a, p) => cb?.ResponseAvailableVideoInputs(m.Sources ?? new RtcInputSource[0]);
            socket.GetReceiveEvent<SRtcReportRemoteUserEntry>().Event += (m, a, p) => cb?.ReportRemoteUserEntry(m.RemoteConnectionId, m.Mode);
            socket.GetReceiveEvent<SRtcReportRemoteUserExit>().Event += (m, a, p) => cb?.ReportRemoteUserExit(m.RemoteConnectionId);
            socket.GetReceiveEvent<SRtcReportLocalStatus>().Event += (m, a, p) => cb?.ReportLocalStatus(m.LocalUserReport);
            socket.GetReceiveEvent<SRtcReportRemoteStatus>().Event += (m, a, p) => cb?.ReportRemoteStatus(m.RemoteUserReport);
            // The frame is wrapped in a new Image2D with the message's width and height; a null
            // Data becomes an empty array.
            socket.GetReceiveEvent<SRtcReportVideoStreamImage>().Event += (m, a, p) =>
                cb?.ReportVideoStreamImage(m.ConnectionId, m.FrameIndex, new Image2D(new Int2(m.Width, m.Height), m.Data ?? new byte[0]));
            socket.GetReceiveEvent<SRtcReportStreamStoppedExternally>().Event += (m, a, p) => cb?.ReportStreamStoppedExternally();

            // The replay runs only on a reconnect that comes after Initialize and before Shutdown,
            // and it is sent in the order initialise, mute, enter.
            if (isReconnect && lastInitialize != null)
            {
                DebugOutput.Log("System proxy reconnected; starting its RTC system again.");
                proxy.Send(lastInitialize);
                // Mute is resent only when it is on; an unmuted state is not sent.
                if (muted)
                    proxy.Send(new CRtcSetSelfMuting { Muted = true });
                if (lastEnter != null)
                    proxy.Send(lastEnter);
            }
        }

        /// <summary>
        /// Interlocked.Increment returns the raised value, so subtracting 1 yields the value before
        /// it: the first call returns 1 and leaves the counter at 2. Ids stay unique across
        /// threads.
        /// </summary>
        public int NextUniqueRequestId() => Interlocked.Increment(ref uniqueRequestId) - 1;

        public void Initialize(IRtcSystemCallback callback, RtcModeEnum sendMode, RtcModeEnum recvMode, RtcInputSource initialAudioInput, RtcOutputSink initialAudioOutput, RtcInputSource initialVideoInput, string fmLicenseKey)
        {
            // The engine's licence is the system proxy's own; a key from the app is not passed on.
            cb = callback;
            // Stored before sending, so even if this send fails the proxy is initialised on the
            // next reconnect.
            lastInitialize = new CRtcInitialize
            {
                SendMode = sendMode,
                RecvMode = recvMode,
                InitialAudioInput = initialAudioInput,
                InitialAudioOutput = initialAudioOutput,
                InitialVideoInput = initialVideoInput,
            };
            // A failed send is reported as a failure with the NotConnected text, which RtcContext
            // logs as a warning.
            if (!proxy.Send(lastInitialize))
                cb?.Failure(nameof(Initialize), NotConnected);
        }

        public void Shutdown()
        {
            // Cleared so a later reconnect does not start the proxy again; the muted flag is kept.
            lastInitialize = null;
            lastEnter = null;
            proxy.Send(new CRtcShutdown());
        }

        public void LocalUserEnter(string localConnectionId, string localUserId, string clientId, RtcAccessInfo accessInfo, RtcModeEnum sendPermitted, RtcModeEnum recvPermitted)
        {
            // Stored before sending, so a reconnect repeats the entry even when this send fails.
            lastEnter = new CRtcLocalUserEnter
            {
                LocalConnectionId = localConnectionId,
                LocalUserId = localUserId,
                ClientId = clientId,
                AccessInfo = accessInfo,
                SendPermitted = sendPermitted,
                RecvPermitted = recvPermitted,
            };
            proxy.Send(lastEnter);
        }

        public void LocalUserExit()
        {
            lastEnter = null;
            proxy.Send(new CRtcLocalUserExit());
        }

        public void SetSelfMuting(bool muteSelf)
        {
            // Stored even if the send fails, and resent on reconnect when true.
            muted = muteSelf;
            proxy.Send(new CRtcSetSelfMuting { Muted = muteSelf });
        }

        public void ChangeAudioInput(RtcInputSource input, int requestId)
        {
            // When the proxy cannot be reached, the failure response comes back inside this call
            // with the same id and no device. RtcContext has already registered the id, so the
            // request completes with the NotConnected message.
            if (!proxy.Send(new CRtcChangeAudioInput { Input = input, RequestId = requestId }))
                cb?.ResponseChangeAudioInputDevice(false, requestId, null, NotConnected);
        }

        public void ChangeAudioOutput(RtcOutputSink output, int requestId)
        {
            if (!proxy.Send(new CRtcChangeAudioOutput { Output = output, RequestId = requestId }))
                cb?.ResponseChangeAudioOutputDevice(false, requestId, null, NotConnected);
        }

        public void ChangeVideoInput(RtcInputSource input, int requestId)
        {
            if (!proxy.Send(new CRtcChangeVideoInput { Input = input, RequestId = requestId }))
                cb?.ResponseChangeVideoInputDevice(false, requestId, null, NotConnected);
        }

        public void RequestAudioInputs()
        {
            // An empty list is answered at once, so waiting fetches do not stay queued.
            if (!proxy.Send(new CRtcRequestAudioInputs()))
                cb?.ResponseAvailableAudioInputs(new RtcInputSource[0]);
        }

        public void RequestAudioOutputs()
        {
            if (!proxy.Send(new CRtcRequestAudioOutputs()))
                cb?.ResponseAvailableAudioOutputs(new RtcOutputSink[0]);
        }

        public void RequestVideoInputs()
        {
            if (!proxy.Send(new CRtcRequestVideoInputs()))
                cb?.ResponseAvailableVideoInputs(new RtcInputSource[0]);
        }

        /// <summary>
        /// A failed send of a status poll or a frame acknowledgement gets no answer.
        /// </summary>
        public void RequestPollStatus() => proxy.Send(new CRtcRequestPollStatus());

        public void NotifyVideoStreamImageProcessed(string connectionId, int frame) => proxy.Send(new CRtcNotifyVideoStreamImageProcessed { ConnectionId = connectionId, Frame = frame });

        /// <summary>Image2D and Image2DUnmanaged are sent (4 bytes a pixel); other images are skipped.</summary>
        public void ProvideImageToImageVideoSource(IImage2D image)
        {
            // An Image2D's own byte array goes into the message, while an Image2DUnmanaged is
            // first copied into a new array.
            byte[] data = null;
            var res = image.Resolution;
            if (image is Image2D managed)
            {
                data = managed.ImageData;
            }
            else if (image is Image2DUnmanaged unmanaged && unmanaged.ImageDataPtr != IntPtr.Zero && res.x > 0 && res.y > 0)
            {
                // Four bytes a pixel: 320 × 240 gives 307,200 bytes.
                data = new byte[res.x * res.y * 4];
                Marshal.Copy(unmanaged.ImageDataPtr, data, 0, data.Length);
            }

            // Any other image type, a null pointer or a zero size leaves data null, and then
            // nothing is sent.
            if (data != null)
                proxy.Send(new CRtcProvideImage { Width = res.x, Height = res.y, Data = data });
        }
    }
}
