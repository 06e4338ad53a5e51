// Stand-in for UnityEngine.ParticleSystem: the settings scripts set and read through its module structs (which,
// as in Unity, write through to the system), and playback time advancing with the game clock. No particles are
// simulated.
namespace UnityEngine
{
    /// <summary>A particle emitter: settings in modules, and play/pause state.</summary>
    [RequireComponent(typeof(ParticleSystemRenderer))]
    public sealed class ParticleSystem : Component
    {
        private readonly Settings settings = new Settings();
        private float startTime;
        private double startedAt;
        private bool playing;

        public MainModule main
        {
            get { return new MainModule(settings); }
        }

        public EmissionModule emission
        {
            get { return new EmissionModule(settings); }
        }

        public ShapeModule shape
        {
            get { return new ShapeModule(settings); }
        }

        public CollisionModule collision
        {
            get { return new CollisionModule(settings); }
        }

        public ColorBySpeedModule colorBySpeed
        {
            get { return new ColorBySpeedModule(settings); }
        }

        public ColorOverLifetimeModule colorOverLifetime
        {
            get { return new ColorOverLifetimeModule(settings); }
        }

        /// <summary>True from Play until Pause/Stop, or until the duration has run out when not looping.</summary>
        public bool isPlaying
        {
            get
            {
                // Unity keeps isPlaying true after a non-looping duration until the last particles
                // die. No particles are simulated here, so this turns false as soon as the
                // duration is reached and holds time at the duration.
                if (playing && !settings.Loop && Position() >= settings.Duration)
                {
                    playing = false;
                    startTime = settings.Duration;
                }
                return playing;
            }
        }

        /// <summary>Playback position in seconds, within the duration.</summary>
        public float time
        {
            get
            {
                if (!isPlaying)
                {
                    return startTime;
                }
                float position = Position();
                return settings.Loop && settings.Duration > 0f ? position % settings.Duration : position;
            }
            set
            {
                startTime = Mathf.Clamp(value, 0f, settings.Duration);
                startedAt = Time.timeAsDouble;
            }
        }

        private float Position()
        {
            // The current SimulationSpeed scales the whole span since play started. Changing it
            // mid-play therefore moves time backward or forward at once, whereas Unity applies a
            // new speed only from then on.
            return startTime + (float)(Time.timeAsDouble - startedAt) * settings.SimulationSpeed;
        }

        public void Play()
        {
            // Play resumes from the held startTime, so a non-looping system that already ran out
            // stops again at once instead of restarting from zero as it does in Unity. Child
            // systems are not played either, unlike Unity's default.
            if (!playing)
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

        /// <summary>The system's settings, shared by all the module structs handed out (copied by Instantiate).</summary>
        [System.Serializable]
        internal sealed class Settings
        {
            public float Duration = 5f;
            public bool Loop = true;
            public bool PlayOnAwake = true;
            public float SimulationSpeed = 1f;
            public int MaxParticles = 1000;
            public ParticleSystemScalingMode ScalingMode = ParticleSystemScalingMode.Local;
            public MinMaxGradient StartColor = new MinMaxGradient(new Color(1f, 1f, 1f, 1f));
            public bool StartSize3D;
            public MinMaxCurve StartSize = new MinMaxCurve(1f);
            public MinMaxCurve StartSizeX = new MinMaxCurve(1f);
            public MinMaxCurve StartSizeY = new MinMaxCurve(1f);
            public MinMaxCurve StartSizeZ = new MinMaxCurve(1f);
            public MinMaxCurve RateOverTime = new MinMaxCurve(10f);
            public ParticleSystemShapeType ShapeType = ParticleSystemShapeType.Cone;
            public Mesh ShapeMesh;
            public LayerMask CollidesWith = -1;
            public bool ColorBySpeedEnabled;
            public bool ColorOverLifetimeEnabled;
        }

        public struct MainModule
        {
            private readonly Settings s;

            internal MainModule(Settings settings)
            {
                s = settings;
            }

            public float duration { get { return s.Duration; } set { s.Duration = value; } }

            public bool loop { get { return s.Loop; } set { s.Loop = value; } }

            public bool playOnAwake { get { return s.PlayOnAwake; } set { s.PlayOnAwake = value; } }

            public float simulationSpeed { get { return s.SimulationSpeed; } set { s.SimulationSpeed = value; } }

            public int maxParticles { get { return s.MaxParticles; } set { s.MaxParticles = value; } }

            public ParticleSystemScalingMode scalingMode { get { return s.ScalingMode; } set { s.ScalingMode = value; } }

            public MinMaxGradient startColor { get { return s.StartColor; } set { s.StartColor = value; } }

            public bool startSize3D { get { return s.StartSize3D; } set { s.StartSize3D = value; } }

            public MinMaxCurve startSize { get { return s.StartSize; } set { s.StartSize = value; } }

            public MinMaxCurve startSizeX { get { return s.StartSizeX; } set { s.StartSizeX = value; } }

            public MinMaxCurve startSizeY { get { return s.StartSizeY; } set { s.StartSizeY = value; } }

            public MinMaxCurve startSizeZ { get { return s.StartSizeZ; } set { s.StartSizeZ = value; } }
        }

        public struct EmissionModule
        {
            private readonly Settings s;

            internal EmissionModule(Settings settings)
            {
                s = settings;
            }

            /// <summary>Particles emitted per second.</summary>
            public MinMaxCurve rateOverTime { get { return s.RateOverTime; } set { s.RateOverTime = value; } }
        }

        public struct ShapeModule
        {
            private readonly Settings s;

            internal ShapeModule(Settings settings)
            {
                s = settings;
            }

            public ParticleSystemShapeType shapeType { get { return s.ShapeType; } set { s.ShapeType = value; } }

            public Mesh mesh { get { return s.ShapeMesh; } set { s.ShapeMesh = value; } }
        }

        public struct CollisionModule
        {
            private readonly Settings s;

            internal CollisionModule(Settings settings)
            {
                s = settings;
            }

            public LayerMask collidesWith { get { return s.CollidesWith; } set { s.CollidesWith = value; } }
        }

        public struct ColorBySpeedModule
        {
            private readonly Settings s;

            internal ColorBySpeedModule(Settings settings)
            {
                s = settings;
            }

            public bool enabled { get { return s.ColorBySpeedEnabled; } set { s.ColorBySpeedEnabled = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            private readonly Settings s;

            internal ColorOverLifetimeModule(Settings settings)
            {
                s = settings;
            }

            public bool enabled { get { return s.ColorOverLifetimeEnabled; } set { s.ColorOverLifetimeEnabled = value; } }
        }

        /// <summary>A value that is a constant, or a random pick between two constants.</summary>
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant)
            {
                mode = ParticleSystemCurveMode.Constant;
                constantMin = 0f;
                constantMax = constant;
            }

            public MinMaxCurve(float min, float max)
            {
                mode = ParticleSystemCurveMode.TwoConstants;
                constantMin = min;
                constantMax = max;
            }

            public ParticleSystemCurveMode mode { get; set; }

            public float constantMin { get; set; }

            public float constantMax { get; set; }

            /// <summary>The constant value; the same as constantMax, as in Unity.</summary>
            public float constant
            {
                get { return constantMax; }
                set { constantMax = value; }
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        /// <summary>A colour, or a random pick between two colours.</summary>
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color)
            {
                mode = ParticleSystemGradientMode.Color;
                colorMin = new Color(0f, 0f, 0f, 0f);
                colorMax = color;
            }

            public MinMaxGradient(Color min, Color max)
            {
                mode = ParticleSystemGradientMode.TwoColors;
                colorMin = min;
                colorMax = max;
            }

            public ParticleSystemGradientMode mode { get; set; }

            public Color colorMin { get; set; }

            public Color colorMax { get; set; }

            /// <summary>The single colour; the same as colorMax, as in Unity.</summary>
            public Color color
            {
                get { return colorMax; }
                set { colorMax = value; }
            }

            public static implicit operator MinMaxGradient(Color color)
            {
                return new MinMaxGradient(color);
            }
        }
    }
}
