using System;
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// Small helpers of the camera strategies.
    /// </summary>
    public static class CameraTools
    {
        /// <summary>The direction without its vertical part, normalised (zero when vertical).</summary>
        public static Float3 Flatten(Float3 v)
        {
            var f = new Float3(v.x, 0f, v.z);
            float len = f.Magnitude();
            return len < 1e-6f ? Float3.Origin : f / len;
        }

        /// <summary>Moves <paramref name="current"/> toward <paramref name="target"/> by the share a rate per second gives over the step.</summary>
        public static Float3 ApproachExponential(Float3 current, Float3 target, float ratePerSecond, float timestep) =>
            Interp.Lerp(current, target, 1f - MathF.Exp(-System.Math.Max(0f, ratePerSecond) * timestep));

        public static float ApproachExponential(float current, float target, float ratePerSecond, float timestep) =>
            Interp.Lerp(current, target, 1f - MathF.Exp(-System.Math.Max(0f, ratePerSecond) * timestep));

        /// <summary>The angle nearest <paramref name="from"/> that equals <paramref name="to"/> modulo a full turn.</summary>
        public static float UnwrapAngle(float from, float to)
        {
            float d = (to - from) % (2f * MathF.PI);
            if (d > MathF.PI)
                d -= 2f * MathF.PI;
            if (d < -MathF.PI)
                d += 2f * MathF.PI;
            return from + d;
        }

        /// <summary>The forward of a pose source, or the camera's own flattened forward when unknown.</summary>
        public static Float3 ForwardOf(CameraData data, SpatialCameraForwardSource src, bool flat)
        {
            if (!data.SourceForwards.TryGetValue(src, out var f))
                f = data.Forward;
            if (flat)
                return Flatten(f);
            float len = f.Magnitude();
            return len < 1e-6f ? Float3.Origin : f / len;
        }
    }
}
