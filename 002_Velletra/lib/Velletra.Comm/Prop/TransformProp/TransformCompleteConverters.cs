using System;
using Velletra.Base.Math;

namespace Velletra.Comm.Prop.TransformProp
{
    /// <summary>Conversions between the transform forms. Rotations are Unity's: Euler degrees applied Z, X, then Y.</summary>
    public static class TransformCompleteConverters
    {
        private const float Rad2Deg = 180f / MathF.PI;
        private const float Deg2Rad = MathF.PI / 180f;

        /// <summary>The transform as translation/Euler/scale (identity when it has no data).</summary>
        public static TransformDataSRT CompleteToSrt(this TransformComplete complete)
        {
            switch (complete?.startData)
            {
                case TransformDataSRT srt:
                    return new TransformDataSRT(srt.translation, srt.euler, srt.scale);
                case TransformDataLookAt la:
                    return new TransformDataSRT(la.eye, LookRotationEuler(la.lookAt - la.eye, la.up), Float3.Ones);
                case TransformDataSQT sqt:
                    return new TransformDataSRT(sqt.translation, QuaternionToEuler(sqt.rotation), sqt.scale);
                default:
                    return new TransformDataSRT();
            }
        }

        /// <summary>The transform as eye/look-at/up: the look-at point is one unit along the forward axis.</summary>
        public static TransformDataLookAt CompleteToLookAt(TransformComplete complete)
        {
            if (complete?.startData is TransformDataLookAt la)
                return new TransformDataLookAt { eye = la.eye, lookAt = la.lookAt, up = la.up };
            var srt = complete.CompleteToSrt();
            return new TransformDataLookAt
            {
                eye = srt.translation,
                lookAt = srt.translation + RotateByEuler(srt.euler, Float3.ZAxis),
                up = RotateByEuler(srt.euler, Float3.YAxis),
            };
        }

        /// <summary>The transform's position.</summary>
        public static Float3 ResolveTranslation(this TransformComplete complete)
        {
            switch (complete?.startData)
            {
                case TransformDataSRT srt:
                    return srt.translation;
                case TransformDataLookAt la:
                    return la.eye;
                case TransformDataSQT sqt:
                    return sqt.translation;
                default:
                    return Float3.Origin;
            }
        }

        /// <summary>Unity's Euler angles (degrees) of a rotation facing <paramref name="forward"/> with <paramref name="up"/> as up.</summary>
        public static Float3 LookRotationEuler(Float3 forward, Float3 up)
        {
            var f = forward.SafeNormalize(Float3.ZAxis);
            var pitch = -MathF.Asin(Math.Clamp(f.y, -1f, 1f));
            var yaw = MathF.Atan2(f.x, f.z);
            // Roll: the angle between the wanted up and the up the pitch/yaw rotation gives.
            var noRollUp = RotateByEuler(new Float3(pitch * Rad2Deg, yaw * Rad2Deg, 0), Float3.YAxis);
            var wantedUp = (up - f * Float3.Dot(up, f)).SafeNormalize(noRollUp);
            var roll = MathF.Atan2(Float3.Dot(Float3.Cross(noRollUp, wantedUp), f), Float3.Dot(noRollUp, wantedUp));
            return new Float3(pitch * Rad2Deg, yaw * Rad2Deg, roll * Rad2Deg);
        }

        /// <summary>Rotates <paramref name="v"/> by Unity Euler angles: Z first, then X, then Y.</summary>
        public static Float3 RotateByEuler(Float3 euler, Float3 v)
        {
            float cx = MathF.Cos(euler.x * Deg2Rad), sx = MathF.Sin(euler.x * Deg2Rad);
            float cy = MathF.Cos(euler.y * Deg2Rad), sy = MathF.Sin(euler.y * Deg2Rad);
            float cz = MathF.Cos(euler.z * Deg2Rad), sz = MathF.Sin(euler.z * Deg2Rad);
            var a = new Float3(v.x * cz - v.y * sz, v.x * sz + v.y * cz, v.z);
            var b = new Float3(a.x, a.y * cx - a.z * sx, a.y * sx + a.z * cx);
            return new Float3(b.x * cy + b.z * sy, b.y, -b.x * sy + b.z * cy);
        }

        /// <summary>Unity Euler angles (degrees) of the unit quaternion (x, y, z, w).</summary>
        public static Float3 QuaternionToEuler(Float4 q)
        {
            float x = q.x, y = q.y, z = q.z, w = q.w;
            var sinX = Math.Clamp(2f * (w * x - y * z), -1f, 1f);
            var ex = MathF.Asin(sinX);
            float ey, ez;
            if (MathF.Abs(sinX) < 0.9999f)
            {
                ey = MathF.Atan2(2f * (w * y + x * z), 1f - 2f * (x * x + y * y));
                ez = MathF.Atan2(2f * (w * z + x * y), 1f - 2f * (x * x + z * z));
            }
            else
            {
                ey = MathF.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
                ez = 0f;
            }
            return new Float3(ex * Rad2Deg, ey * Rad2Deg, ez * Rad2Deg);
        }
    }
}
