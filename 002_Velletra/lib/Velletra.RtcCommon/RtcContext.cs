/*
 * Wraps one IRtcSystem, hands it the single RtcSystemCallbackEvents object that every report goes
 * through, and keeps the state needed to start it again: the devices and modes from Initialize,
 * the mute flag and the last local-user entry. Each device change carries a request id and waits
 * in a PendingRequests list until the response with that id arrives. Device-list fetches queue
 * their callbacks until the next list comes. Initialize has to run first, because it starts both
 * the system and the status polling; Shutdown stops both, and ForceRestartSystem goes through
 * Shutdown and Start and then replays mute and entry. The sync lock guards the running flag, the
 * poll handle and the fetch queues.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Core;
using Velletra.Base.Graphics;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// Runs one <see cref="IRtcSystem"/> for the app. While the system runs, it asks for status
    /// reports every <see cref="StatusPollSeconds"/> on the scheduler.
    /// </summary>
    public class RtcContext : IRtcContext
    {
        /// <summary>
        /// At 0.25 seconds the system is asked for status four times a second.
        /// </summary>
        public const double StatusPollSeconds = 0.25;

        readonly IScheduler scheduler;
        readonly object sync = new object();
        /// <summary>
        /// Subscribed once in the constructor and handed to RtcSystem.Initialize on every start, so
        /// the subscriptions outlive restarts.
        /// </summary>
        readonly RtcSystemCallbackEvents events = new RtcSystemCallbackEvents();
        readonly Setting<RtcInputSource> audioInput = new Setting<RtcInputSource>();
        readonly Setting<RtcOutputSink> audioOutput = new Setting<RtcOutputSink>();
        readonly Setting<RtcInputSource> videoInput = new Setting<RtcInputSource>();
        readonly Setting<object> directLocalVideo = new Setting<object>();

        /// <summary>
        /// One queue per device kind, so a response can only complete a request of its own kind.
        /// </summary>
        readonly PendingRequests<RtcInputSource> audioInputChanges = new PendingRequests<RtcInputSource>();
        readonly PendingRequests<RtcOutputSink> audioOutputChanges = new PendingRequests<RtcOutputSink>();
        readonly PendingRequests<RtcInputSource> videoInputChanges = new PendingRequests<RtcInputSource>();
        readonly List<Action<RtcInputSource[]>> audioInputFetches = new List<Action<RtcInputSource[]>>();
        readonly List<Action<RtcOutputSink[]>> audioOutputFetches = new List<Action<RtcOutputSink[]>>();
        readonly List<Action<RtcInputSource[]>> videoInputFetches = new List<Action<RtcInputSource[]>>();

        RtcModeEnum sendMode, recvMode;
        bool running, selfMuted;
        /// <summary>
        /// Captures the arguments of the last LocalUserEnter so a restart can enter again with
        /// them; it is null when no user has entered.
        /// </summary>
        Action enterLocalUser;
        IScheduledHandle poll;

        public RtcContext(IRtcSystem rtcSystem, IScheduler scheduler)
        {
            // With no system given, RtcSystemUnavailable is used, so the members below never need
            // a null check on RtcSystem.
            RtcSystem = rtcSystem ?? new RtcSystemUnavailable();
            this.scheduler = scheduler;

            events.ResponseChangeAudioInputDeviceEvent += (ok, id, dev, err) => audioInputChanges.Complete(id, ok, dev, err, audioInput);
            events.ResponseChangeAudioOutputDeviceEvent += (ok, id, dev, err) => audioOutputChanges.Complete(id, ok, dev, err, audioOutput);
            events.ResponseChangeVideoInputDeviceEvent += (ok, id, dev, err) => videoInputChanges.Complete(id, ok, dev, err, videoInput);
            // A null list becomes an empty array, so fetch callbacks never receive null from here.
            events.ResponseAvailableAudioInputsEvent += s => Answer(audioInputFetches, s ?? new RtcInputSource[0]);
            events.ResponseAvailableAudioOutputsEvent += s => Answer(audioOutputFetches, s ?? new RtcOutputSink[0]);
            events.ResponseAvailableVideoInputsEvent += s => Answer(videoInputFetches, s ?? new RtcInputSource[0]);
            // RTC failures are only logged; nothing is retried or passed on to callers.
            events.FailureEvent += (loc, msg) => DebugOutput.Warning($"RTC failure in {loc}: {msg}");
        }

        public IRtcSystem RtcSystem { get; }
        public RtcSystemCallbackEvents Events => events;
        public IReadonlySetting<RtcInputSource> CurrentAudioInputSource => audioInput;
        public IReadonlySetting<RtcOutputSink> CurrentAudioOutputSink => audioOutput;

        public void Initialize(RtcInputSource audioInput, RtcOutputSink audioOutput, RtcInputSource videoInput, RtcModeEnum sendMode, RtcModeEnum recvMode)
        {
            this.audioInput.Value = audioInput;
            this.audioOutput.Value = audioOutput;
            this.videoInput.Value = videoInput;
            this.sendMode = sendMode;
            this.recvMode = recvMode;
            // The values are kept in fields because ForceRestartSystem calls Start again with
            // them.
            Start();
        }

        void Start()
        {
            // The licence key of the engine belongs to the engine's host, not to the app.
            RtcSystem.Initialize(events, sendMode, recvMode, audioInput.Value, audioOutput.Value, videoInput.Value, null);
            // Polling starts only after the system has been initialised.
            lock (sync)
            {
                running = true;
                SchedulePoll();
            }
        }

        /// <summary>
        /// Each poll is a one-shot task that schedules the next one, so only one chain runs at a
        /// time. It is called with sync held. With no scheduler, poll stays null and status is
        /// never polled.
        /// </summary>
        void SchedulePoll()
        {
            poll = scheduler?.InsertTask(StatusPollSeconds, () =>
            {
                lock (sync)
                {
                    // A task that fires after Shutdown ends the chain here without asking for
                    // status.
                    if (!running)
                        return;
                    SchedulePoll();
                }
                // The status request is made outside the lock.
                RtcSystem.RequestPollStatus();
            }, "RtcContext.Poll");
        }

        public void Shutdown()
        {
            lock (sync)
            {
                // A second call returns here, so the system is shut down only once.
                if (!running)
                    return;
                running = false;
                poll?.Cancel();
            }
            RtcSystem.Shutdown();
        }

        public void ForceRestartSystem()
        {
            DebugOutput.Log("Restarting the RTC system.");
            // If the context was not running, Shutdown returns early and the system is only
            // started. Mute and entry are replayed afterwards because Start passes only devices
            // and modes.
            Shutdown();
            Start();
            if (selfMuted)
                RtcSystem.SetSelfMuting(true);
            enterLocalUser?.Invoke();
        }

        public void LocalUserEnter(string localConnectionId, string localUserId, string clientId, RtcAccessInfo accessInfo, RtcModeEnum sendPermitted, RtcModeEnum recvPermitted)
        {
            enterLocalUser = () => RtcSystem.LocalUserEnter(localConnectionId, localUserId, clientId, accessInfo, sendPermitted, recvPermitted);
            enterLocalUser();
        }

        public void LocalUserExit()
        {
            // Cleared first so a later restart does not enter the user again.
            enterLocalUser = null;
            RtcSystem.LocalUserExit();
        }

        public void SetSelfMuting(bool muteSelf)
        {
            selfMuted = muteSelf;
            RtcSystem.SetSelfMuting(muteSelf);
        }

        public void ChangeAudioInputDevice(RtcInputSource device, Action<RtcInputSource> onChanged, Action<string> onError)
        {
            // The id is registered before the request goes out, because a system can answer inside
            // the call itself, as RtcSystemViaProxy does when it is not connected.
            var id = RtcSystem.NextUniqueRequestId();
            audioInputChanges.Add(id, onChanged, onError);
            RtcSystem.ChangeAudioInput(device, id);
        }

        public void ChangeAudioOutputDevice(RtcOutputSink device, Action<RtcOutputSink> onChanged, Action<string> onError)
        {
            var id = RtcSystem.NextUniqueRequestId();
            audioOutputChanges.Add(id, onChanged, onError);
            RtcSystem.ChangeAudioOutput(device, id);
        }

        public void ChangeVideoInputDevice(RtcInputSource device, Action<RtcInputSource> onChanged, Action<string> onError)
        {
            var id = RtcSystem.NextUniqueRequestId();
            videoInputChanges.Add(id, onChanged, onError);
            RtcSystem.ChangeVideoInput(device, id);
        }

        public void FetchAudioInputOptions(Action<RtcInputSource[]> onFetched)
        {
            // The callback is queued before the request for the same reason: an answer given
            // inside the call must find it.
            lock (sync)
                audioInputFetches.Add(onFetched);
            RtcSystem.RequestAudioInputs();
        }

        public void FetchAudioOutputOptions(Action<RtcOutputSink[]> onFetched)
        {
            lock (sync)
                audioOutputFetches.Add(onFetched);
            RtcSystem.RequestAudioOutputs();
        }

        public void FetchVideoInputOptions(Action<RtcInputSource[]> onFetched)
        {
            lock (sync)
                videoInputFetches.Add(onFetched);
            RtcSystem.RequestVideoInputs();
        }

        /// <summary>Every fetch waiting when a device list arrives gets that list.</summary>
        void Answer<T>(List<Action<T[]>> waiting, T[] list)
        {
            // The queue is copied and cleared under the lock, and the callbacks run outside it. A
            // callback can therefore start a new fetch, which then waits for the next list. A list
            // that arrives with no fetch waiting is dropped.
            Action<T[]>[] callbacks;
            lock (sync)
            {
                callbacks = waiting.ToArray();
                waiting.Clear();
            }
            foreach (var cb in callbacks)
                cb?.Invoke(list);
        }

        public void OverrideDirectLocalVideoSource(object source)
        {
            directLocalVideo.Value = source;
        }

        public void ProvideImageToImageVideoSource(IImage2D image)
        {
            // A null image is ignored rather than passed to the system.
            if (image != null)
                RtcSystem.ProvideImageToImageVideoSource(image);
        }

        /// <summary>Device changes waiting for their response, by request id.</summary>
        class PendingRequests<T>
        {
            readonly List<(int id, Action<T> onChanged, Action<string> onError)> pending = new List<(int, Action<T>, Action<string>)>();

            public void Add(int id, Action<T> onChanged, Action<string> onError)
            {
                lock (pending)
                    pending.Add((id, onChanged, onError));
            }

            /// <summary>A successful change becomes the current device; a response to no pending request is only logged.</summary>
            public void Complete(int id, bool succeeded, T device, string error, Setting<T> current)
            {
                (int id, Action<T> onChanged, Action<string> onError) request;
                lock (pending)
                {
                    // The request is removed when found, so a second response with the same id
                    // matches nothing and is only logged.
                    var index = pending.FindIndex(p => p.id == id);
                    if (index < 0)
                    {
                        DebugOutput.Verbose($"RTC device response {id} matches no request.");
                        return;
                    }
                    request = pending[index];
                    pending.RemoveAt(index);
                }

                if (succeeded)
                {
                    // The current device is set before onChanged runs, so the callback already
                    // sees the new value.
                    current.Value = device;
                    request.onChanged?.Invoke(device);
                }
                else
                {
                    // A failure with no message gets a generic one, so onError never receives
                    // null.
                    request.onError?.Invoke(error ?? "The device could not be changed.");
                }
            }
        }
    }
}
