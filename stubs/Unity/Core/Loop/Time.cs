// Stand-in for UnityEngine.Time (Unity engine): frame time kept by the player loop.
using System;

namespace UnityEngine
{
    public static class Time
    {
        static double s_Time;
        static double s_UnscaledTime;
        static double s_FixedTime;
        static bool s_InFixedStep;
        static float s_DeltaTime;

        public static float time { get { return s_InFixedStep ? (float)s_FixedTime : (float)s_Time; } }
        public static double timeAsDouble { get { return s_InFixedStep ? s_FixedTime : s_Time; } }
        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_DeltaTime; } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }
        public static double realtimeSinceStartupAsDouble { get { return UnityHost.Player.RealtimeSeconds; } }

        internal static void BeginFrame(float unscaledDelta)
        {
            unscaledDelta = Math.Max(0f, unscaledDelta);
            frameCount++;
            unscaledDeltaTime = unscaledDelta;
            s_UnscaledTime += unscaledDelta;
            float scaled = Math.Min(unscaledDelta, maximumDeltaTime) * timeScale;
            s_DeltaTime = scaled;
            s_Time += scaled;
        }

        /// <summary>Advances fixed time by one step when it lags behind frame time.</summary>
        internal static bool StepFixed()
        {
            if (fixedDeltaTime <= 0f || timeScale <= 0f || s_FixedTime + fixedDeltaTime > s_Time + 1E-06) return false;
            s_FixedTime += fixedDeltaTime;
            s_InFixedStep = true;
            return true;
        }

        internal static void EndFixed() { s_InFixedStep = false; }

        internal static void ResetState()
        {
            s_Time = 0;
            s_UnscaledTime = 0;
            s_FixedTime = 0;
            s_InFixedStep = false;
            frameCount = 0;
            s_DeltaTime = 0f;
            unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }
}
