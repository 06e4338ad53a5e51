// Stand-in for UnityEngine.Video.VideoPlayer. No frames are decoded: Prepare reads the MP4/QuickTime container
// header of the URL's file for the size, length and frame rate, and playback is a position advancing with the
// game clock. Files it cannot read raise errorReceived.
using System;
using System.IO;
using System.Threading;

namespace UnityEngine.Video
{
    /// <summary>Plays a video from a URL (a local path or file:// URL here).</summary>
    public sealed class VideoPlayer : Behaviour
    {
        /// <summary>
        /// These arrays hold audio track 0 only, so any other track index throws in
        /// EnableAudioTrack and SetTargetAudioSource, whereas Unity accepts indices below
        /// controlledAudioTrackCount.
        /// </summary>
        private readonly AudioSource[] targetAudio = new AudioSource[1];
        private readonly bool[] audioEnabled = new bool[1];
        private double startTime;
        private double startedAt;
        private bool playing;

        public delegate void EventHandler(VideoPlayer source);

        public delegate void ErrorEventHandler(VideoPlayer source, string message);

        public event EventHandler prepareCompleted;

        public event ErrorEventHandler errorReceived;

        public string url { get; set; }

        public VideoSource source { get; set; } = VideoSource.VideoClip;

        public VideoRenderMode renderMode { get; set; } = VideoRenderMode.MaterialOverride;

        public Renderer targetMaterialRenderer { get; set; }

        public VideoAudioOutputMode audioOutputMode { get; set; } = VideoAudioOutputMode.Direct;

        public ushort controlledAudioTrackCount { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool isLooping { get; set; }

        public float playbackSpeed { get; set; } = 1f;

        public bool isPrepared { get; private set; }

        public uint width { get; private set; }

        public uint height { get; private set; }

        /// <summary>Length in seconds, known once prepared.</summary>
        public double length { get; private set; }

        public float frameRate { get; private set; }

        public bool isPlaying
        {
            get
            {
                if (playing && !isLooping && Position() >= length)
                {
                    playing = false;
                    startTime = length;
                }
                return playing;
            }
        }

        /// <summary>Play position in seconds.</summary>
        public double time
        {
            get
            {
                if (!isPlaying)
                {
                    return startTime;
                }
                double position = Position();
                return isLooping && length > 0 ? position % length : position;
            }
            set
            {
                startTime = Math.Clamp(value, 0, Math.Max(0, length));
                startedAt = Time.timeAsDouble;
            }
        }

        private double Position()
        {
            // playbackSpeed scales the whole span since play started, so changing it mid-play
            // shifts time at once, whereas Unity applies a new speed only from then on.
            return startTime + (Time.timeAsDouble - startedAt) * playbackSpeed;
        }

        public void EnableAudioTrack(ushort trackIndex, bool enabled)
        {
            audioEnabled[trackIndex] = enabled;
        }

        public void SetTargetAudioSource(ushort trackIndex, AudioSource source)
        {
            targetAudio[trackIndex] = source;
        }

        /// <summary>Reads the video's header; prepareCompleted or errorReceived follows on the calling thread's next turn.</summary>
        public void Prepare()
        {
            string message = null;
            try
            {
                string path = url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                // Only the Url source is handled here. With the default VideoClip source this
                // reports an error, whereas Unity would prepare the assigned clip.
                if (source != VideoSource.Url || string.IsNullOrEmpty(path))
                {
                    message = "VideoPlayer has no URL to play";
                }
                else
                {
                    Mp4Header header = Mp4Header.Read(path);
                    if (header == null)
                    {
                        message = "Cannot read the video header of " + url;
                    }
                    else
                    {
                        width = header.Width;
                        height = header.Height;
                        length = header.Length;
                        frameRate = header.FrameRate;
                        isPrepared = true;
                    }
                }
            }
            catch (IOException e)
            {
                message = e.Message;
            }
            catch (UnauthorizedAccessException e)
            {
                message = e.Message;
            }
            string error = message;
            SendOrPostCallback raise = _ =>
            {
                if (error == null)
                {
                    prepareCompleted?.Invoke(this);
                }
                else
                {
                    errorReceived?.Invoke(this, error);
                }
            };
            SynchronizationContext context = SynchronizationContext.Current;
            if (context != null)
            {
                context.Post(raise, null);
            }
            else
            {
                raise(null);
            }
        }

        public void Play()
        {
            if (!isPrepared)
            {
                Prepare();
            }
            if (isPrepared && !playing)
            {
                startedAt = Time.timeAsDouble;
                playing = true;
            }
        }

        public void Pause()
        {
            if (isPlaying)
            {
                startTime = time;
            }
            playing = false;
        }
    }
}
