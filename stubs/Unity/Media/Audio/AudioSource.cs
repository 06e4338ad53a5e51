// Stand-in for UnityEngine.AudioSource: playback state as data. The play position advances with the game clock
// (times pitch); nothing is heard.
namespace UnityEngine
{
    /// <summary>Plays an AudioClip: play/pause state, position and the mix settings.</summary>
    public sealed class AudioSource : Behaviour
    {
        private float startPosition;
        private double startedAt;
        private bool playing;

        public AudioClip clip { get; set; }

        public float volume { get; set; } = 1f;

        public float pitch { get; set; } = 1f;

        public bool mute { get; set; }

        public bool loop { get; set; }

        public bool playOnAwake { get; set; } = true;

        public bool spatialize { get; set; }

        /// <summary>0 is 2D, 1 is fully 3D.</summary>
        public float spatialBlend { get; set; }

        public float spread { get; set; }

        public float panStereo { get; set; }

        public float minDistance { get; set; } = 1f;

        public float maxDistance { get; set; } = 500f;

        /// <summary>True from Play until the clip ends (never, when looping) or Pause/Stop.</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing || clip == null)
                {
                    return false;
                }
                if (!loop && Elapsed() >= clip.length)
                {
                    playing = false;
                    startPosition = 0f;
                }
                return playing;
            }
        }

        /// <summary>Play position in seconds.</summary>
        public float time
        {
            get
            {
                if (clip == null)
                {
                    return 0f;
                }
                if (!isPlaying)
                {
                    return startPosition;
                }
                float position = Elapsed();
                return loop && clip.length > 0f ? position % clip.length : position;
            }
            set
            {
                startPosition = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length);
                startedAt = Time.timeAsDouble;
            }
        }

        private float Elapsed()
        {
            return startPosition + (float)(Time.timeAsDouble - startedAt) * pitch;
        }

        /// <summary>Starts the clip when the source is enabled with playOnAwake set, as Unity does.</summary>
        private void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        public void Play()
        {
            startedAt = Time.timeAsDouble;
            playing = clip != null;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                startPosition = time;
                playing = false;
            }
        }

        /// <summary>Plays a clip once at a point through a temporary object that is destroyed when the clip ends.</summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            if (clip == null)
            {
                return;
            }
            GameObject go = new GameObject("One shot audio");
            go.transform.position = position;
            AudioSource source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.spatialBlend = 1f;
            source.volume = volume;
            source.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }
    }
}
