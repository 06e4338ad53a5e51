using System;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.HoloScript.Scripting
{
    /// <summary>
    /// Smooths a remote user's co-presence: each new sample is reached by moving from the pose shown when
    /// it arrived, over the time that passed between the last two samples (0.02 to 0.5 s), so poses sent a
    /// few times a second play back as steady motion. Rotations (Euler degrees) take the short way round.
    /// </summary>
    public class CopresenceInterpolator
    {
        private const float MinDuration = 0.02f;
        private const float MaxDuration = 0.5f;

        private readonly IReadonlySetting<CoPresenceLive> source;
        private readonly object gate = new object();
        private CoPresenceLive from;
        private CoPresenceLive to;
        private CoPresenceLive shown;
        private bool arrived;
        private float startTime = float.NaN;
        private float arrivalTime = float.NaN;
        private float shownTime = float.NaN;
        private float duration = 0.1f;

        public CopresenceInterpolator(IReadonlySetting<CoPresenceLive> source)
        {
            this.source = source;
            to = source.Value;
            source.ChangedEvent += OnChanged;
        }

        private void OnChanged(CoPresenceLive newValue, CoPresenceLive oldValue)
        {
            lock (gate)
            {
                from = shown ?? to;
                to = newValue;
                arrived = true;
            }
        }

        /// <summary>The pose to show at <paramref name="time"/> (seconds, increasing).</summary>
        public CoPresenceLive Update(float time)
        {
            lock (gate)
            {
                if (arrived)
                {
                    if (!float.IsNaN(arrivalTime))
                        duration = Math.Clamp(time - arrivalTime, MinDuration, MaxDuration);
                    arrivalTime = time;
                    // From the pose shown at the last update, when it was shown: a sample arriving
                    // every frame still moves the pose on.
                    startTime = float.IsNaN(shownTime) ? time : shownTime;
                    arrived = false;
                }
                shownTime = time;
                if (to == null || from == null || float.IsNaN(startTime))
                    return shown = to;
                var t = Math.Clamp((time - startTime) / duration, 0f, 1f);
                return shown = t >= 1f ? to : Lerp(from, to, t);
            }
        }

        public void Shutdown()
        {
            source.ChangedEvent -= OnChanged;
        }

        private static CoPresenceLive Lerp(CoPresenceLive a, CoPresenceLive b, float t)
        {
            return new CoPresenceLive
            {
                BodyRoot = b.BodyRoot == null ? null : new AvatarRootLive(Lerp(a.BodyRoot?.transform, b.BodyRoot.transform, t), b.BodyRoot.animationState),
                Head = Lerp(a.Head, b.Head, t),
                View = Lerp(a.View, b.View, t),
                LeftCtrl = Lerp(a.LeftCtrl, b.LeftCtrl, t),
                RightCtrl = Lerp(a.RightCtrl, b.RightCtrl, t),
                Scale = Interp.Lerp(a.Scale, b.Scale, t),
                FollowingConnectionId = b.FollowingConnectionId,
                FromConnectionId = b.FromConnectionId,
            };
        }

        private static AvatarControllerLive Lerp(AvatarControllerLive a, AvatarControllerLive b, float t)
        {
            return b == null ? null : new AvatarControllerLive(Lerp(a?.transform, b.transform, t), b.beamTarget);
        }

        private static AvatarTransformLive Lerp(AvatarTransformLive a, AvatarTransformLive b, float t)
        {
            if (a == null || b == null)
                return b;
            var rot = new Float3(LerpAngle(a.Rotation.X, b.Rotation.X, t), LerpAngle(a.Rotation.Y, b.Rotation.Y, t), LerpAngle(a.Rotation.Z, b.Rotation.Z, t));
            return new AvatarTransformLive(Interp.Lerp(a.Position, b.Position, t), rot);
        }

        private static float LerpAngle(float a, float b, float t)
        {
            var delta = ((b - a) % 360f + 540f) % 360f - 180f;
            return a + delta * t;
        }
    }
}
