/*
 * Caches the RTC device lists that menus offer: video stream sources, camera inputs, audio outputs
 * and microphones. Each Fetch method sets its fetching flag and asks the session's RtcContext for
 * options, passing a private handler. The handler clears the flag, shapes the list into the
 * matching public array and raises the matching event via Scheduler().ExecInMainThread, with the
 * cached array as the argument. Subscribers can read the public array later without fetching
 * again.
 */
using System;
using Velletra.EngineConnector;
using Velletra.RtcCommon;

namespace MenuBindings
{
    public class RTCOptionsCacheManager
    {
        private static RTCOptionsCacheManager s_Instance;

        /// <summary>
        /// Lazily created on first access; isInstantiated lets callers check for an instance
        /// without creating one.
        /// </summary>
        public static RTCOptionsCacheManager instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new RTCOptionsCacheManager();
                }

                return s_Instance;
            }
        }

        public static bool isInstantiated => s_Instance != null;

        /// <summary>
        /// Each device kind has a cached array, a fetching flag and an event; all three are changed
        /// only by that kind's Fetch method and its handler.
        /// </summary>
        public RtcInputSource[] videoInputOptions = null;
        public bool fetchingVideo = false;

        public event Action<RTCOptionsCacheManager, RtcInputSource[]> onVideoFetched;
        
        public RtcOutputSink[] audioOutputOptions = null;
        public bool fetchingAudio = false;

        public event Action<RTCOptionsCacheManager, RtcOutputSink[]> onAudioFetched;

        public RtcInputSource[] microphoneOptions = null;
        public bool fetchingMicrophone = false;

        public event Action<RTCOptionsCacheManager, RtcInputSource[]> onMicrophoneFetched;

        public RtcInputSource[] videoStreamOptions = null;
        public bool fetchingStreamVideo = false;

        public event Action<RTCOptionsCacheManager, RtcInputSource[]> onStreamVideoFetched;

        /// <summary>
        /// The local entries are built before the request, and StreamingFetched appends the fetched
        /// ones to them.
        /// </summary>
        public void FetchStreaming()
        {
            fetchingStreamVideo = true;
            videoStreamOptions = GetStreamOptionsArray();
            // If SessionController() returns null, no request is made, so the flag stays true and
            // no event fires.
            Singletons.SessionController()?.RtcContext.FetchVideoInputOptions(StreamingFetched);
        }

        private void StreamingFetched(RtcInputSource[] opts)
        {
            fetchingStreamVideo = false;

            // Fetched names starting with "nothing" or "application" (case-insensitive) are
            // dropped, so those entries come only from GetStreamOptionsArray.
            var streams = Array.FindAll(opts, (r) =>
              {
                  if (r.Name.ToLowerInvariant().StartsWith("nothing"))
                      return false;
                  if (r.Name.ToLowerInvariant().StartsWith("application"))
                      return false;
                  return true;
              });

            // Example: local [Nothing, Application: 'x'] and fetched [Nothing, Camera: 'Front']
            // give [Nothing, Application: 'x', Camera: 'Front'].
            var streamWithAppStreams = new RtcInputSource[videoStreamOptions.Length + streams.Length];
            Array.Copy(videoStreamOptions, streamWithAppStreams, videoStreamOptions.Length);
            Array.Copy(streams, 0, streamWithAppStreams, videoStreamOptions.Length, streams.Length);
            videoStreamOptions = streamWithAppStreams;

            Singletons.Scheduler().ExecInMainThread(StreamingCallback, "StreamingFetched");
        }

        private RtcInputSource[] GetStreamOptionsArray()
        {
            var streams = new System.Collections.Generic.List<RtcInputSource>();
            streams.Add(new RtcInputSource() { Name = "Nothing", Id = null });

            // Without app streams, the list holds only the "Nothing" entry.
            if (DeviceInfo.Info.HasAppStream)
            {
                var appStreamList = Singletons.ApplicationStreamService().StreamOptions;

                foreach (var appstream in appStreamList)
                {
                    var holo = Singletons.GlobalDataContainer().Get<ArModeHandler>();

                    // An app stream is listed unless AR mode is on and its name refers to a smart
                    // stream.
                    if (!holo.InArMode.Value || !HelperFunctions.NameRefersToSmartStream(appstream.Name.Value))
                        streams.Add(new RtcInputSource() { Id = "Application", Name = "Application: '" + appstream.Id + "'" });
                }
            }
            return streams.ToArray();
        }

        private void StreamingCallback()
        {
            onStreamVideoFetched?.Invoke(this, videoStreamOptions);
        }

        public void FetchVideo()
        {
            fetchingVideo = true;
            Singletons.SessionController()?.RtcContext.FetchVideoInputOptions(VideoFetched);
        }

        private void VideoFetched(RtcInputSource[] opts)
        {
            fetchingVideo = false;

            //Fetch Camera Devices Only for Video
            videoInputOptions = Array.FindAll(opts, (r) =>
            {
                if (r.Name.ToLowerInvariant().StartsWith("camera: '"))
                {
                    r.Name = r.Name.Substring(9, r.Name.Length - 10);
                    return true;
                }
                return false;
            });

            // The kept cameras are shifted one place so that index 0 can hold the "None" choice.
            var tempVideo = videoInputOptions;
            videoInputOptions = new RtcInputSource[tempVideo.Length + 1];
            tempVideo.CopyTo(videoInputOptions, 1);

            videoInputOptions[0] = new RtcInputSource()
            {
                Name = "None",
                Id   = null,
            };

            Singletons.Scheduler().ExecInMainThread(VideoCallback, "VideoFetched");
        }

        private void VideoCallback()
        {
            onVideoFetched?.Invoke(this, videoInputOptions);
        }

        public void FetchAudio()
        {
            fetchingAudio = true;
            Singletons.SessionController()?.RtcContext.FetchAudioOutputOptions(AudioFetched);
        }

        private void AudioFetched(RtcOutputSink[] opts)
        {
            fetchingAudio = false;
            // Audio outputs are cached unchanged, with no filtering and no added entry.
            audioOutputOptions = opts;
            Singletons.Scheduler().ExecInMainThread(AudioCallback, "AudioFetched");
        }

        private void AudioCallback()
        {
            onAudioFetched?.Invoke(this, audioOutputOptions);
        }

        public void FetchMicrophone()
        {
            fetchingMicrophone = true;
            Singletons.SessionController()?.RtcContext.FetchAudioInputOptions(MicrophoneFetched);
        }

        private void MicrophoneFetched(RtcInputSource[] opts)
        {
            fetchingMicrophone = false;

            // "Use Default" is placed at index 0, before all fetched microphones.
            microphoneOptions = new RtcInputSource[opts.Length + 1];
            opts.CopyTo(microphoneOptions, 1);

            microphoneOptions[0] = new RtcInputSource()
            {
                Name = "Use Default",
                Id = null,
            };

            Singletons.Scheduler().ExecInMainThread(MicrophoneCallback, "MicrophoneFetched");
        }

        private void MicrophoneCallback()
        {
            onMicrophoneFetched?.Invoke(this, microphoneOptions);
        }

    }
}
