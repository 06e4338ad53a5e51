using System;
using System.Collections.Generic;
using Velletra.Base.Math;

namespace Velletra.EngineConnector.CameraSystem
{
    /// <summary>
    /// A camera pose as the movement strategies work on it: a focus point looked at from
    /// <see cref="Distance"/> along the direction given by azimuth (about the up axis, 0 looks
    /// along +Z) and incline (positive looks down); plus the lens and the third-person offset.
    /// </summary>
    public class CameraData
    {
        public const float DEFAULT_CAMERAHEIGHT = 1.7f;
        public const float MinDistance = 0.05f;
        public const float MaxInclineRadians = 1.55f;

        public CameraType CamType = CameraType.Perspective;
        public Float3 FocusPoint = new Float3(0, DEFAULT_CAMERAHEIGHT, 0);
        public float AzimuthRadians;
        public float InclineRadians;
        public float Distance = 2f;
        public float OrthoHeight = 5f;
        public float FovRadians = Angle.DegreesToRadians(60f);

        /// <summary>The third-person camera's offset in view space (x right, y up, z forward).</summary>
        public Float3 Offset = Float3.Origin;

        /// <summary>Spatial cameras: the eye's height above the rig (the floor).</summary>
        public float BodyHeight = DEFAULT_CAMERAHEIGHT;

        /// <summary>Spatial cameras: the forward direction of each pose that can steer movement.</summary>
        public Dictionary<SpatialCameraForwardSource, Float3> SourceForwards = new Dictionary<SpatialCameraForwardSource, Float3>();

        public static CameraData Default => new CameraData { InclineRadians = Angle.DegreesToRadians(10f), Distance = 3f };

        public static CameraData ThirdPersonShooter => new CameraData
        {
            CamType = CameraType.ThirdPersonShooter,
            InclineRadians = Angle.DegreesToRadians(8f),
            Distance = 0.1f,
            Offset = new Float3(0.5f, 0.25f, -1.6f)
        };

        public static CameraData ThirdPersonRPG => new CameraData
        {
            CamType = CameraType.ThirdPersonRPG,
            InclineRadians = Angle.DegreesToRadians(20f),
            Distance = 0.1f,
            Offset = new Float3(0f, 0.5f, -3.5f)
        };

        public Float3 Forward => ForwardFor(AzimuthRadians, InclineRadians);

        public Float3 Right => new Float3(MathF.Cos(AzimuthRadians), 0f, -MathF.Sin(AzimuthRadians));

        public Float3 Up => Float3.Cross(Forward, Right);

        public Float3 EyePosition => FocusPoint - Forward * Distance;

        public bool IsOrthographic => CamType == CameraType.Orthographic || CamType == CameraType.OrthoTopDown || CamType == CameraType.OrthoFront
                                      || CamType == CameraType.OrthoFrontToBack || CamType == CameraType.OrthoLeftToRight;

        public static Float3 ForwardFor(float azimuth, float incline) =>
            new Float3(MathF.Cos(incline) * MathF.Sin(azimuth), -MathF.Sin(incline), MathF.Cos(incline) * MathF.Cos(azimuth));

        /// <summary>Moves the eye to <paramref name="eye"/>, keeping the view direction, at <paramref name="distance"/> from the focus.</summary>
        public void SetCameraPosition(Float3 eye, float distance)
        {
            Distance = System.Math.Max(MinDistance, distance);
            FocusPoint = eye + Forward * Distance;
        }

        /// <summary>Looks from <paramref name="eye"/> at <paramref name="focus"/>.</summary>
        public void SetLookAt(Float3 eye, Float3 focus)
        {
            var dir = focus - eye;
            float len = dir.Magnitude();
            if (len < 1e-6f)
                return;
            AzimuthRadians = MathF.Atan2(dir.x, dir.z);
            InclineRadians = MathF.Asin(System.Math.Clamp(-dir.y / len, -1f, 1f));
            Distance = len;
            FocusPoint = focus;
        }

        /// <summary>Turns the view direction to <paramref name="forward"/>.</summary>
        public void SetForward(Float3 forward)
        {
            float len = forward.Magnitude();
            if (len < 1e-6f)
                return;
            AzimuthRadians = MathF.Atan2(forward.x, forward.z);
            InclineRadians = MathF.Asin(System.Math.Clamp(-forward.y / len, -1f, 1f));
        }

        /// <summary>Rotates the view keeping the eye where it is.</summary>
        public void RotateAroundEye(float azimuth, float incline)
        {
            var eye = EyePosition;
            AzimuthRadians += azimuth;
            InclineRadians = System.Math.Clamp(InclineRadians + incline, -MaxInclineRadians, MaxInclineRadians);
            SetCameraPosition(eye, Distance);
        }

        /// <summary>Rotates the view keeping the focus point where it is.</summary>
        public void RotateAroundFocus(float azimuth, float incline)
        {
            AzimuthRadians += azimuth;
            InclineRadians = System.Math.Clamp(InclineRadians + incline, -MaxInclineRadians, MaxInclineRadians);
        }

        public CameraData Clone()
        {
            var c = (CameraData)MemberwiseClone();
            c.SourceForwards = new Dictionary<SpatialCameraForwardSource, Float3>(SourceForwards);
            return c;
        }
    }
}
