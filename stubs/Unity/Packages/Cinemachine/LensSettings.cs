// Stand-in for Cinemachine.LensSettings (Cinemachine 2.x): the lens a virtual camera hands to the Unity camera.
using System;

namespace Cinemachine
{
    /// <summary>Field of view, orthographic size and clip planes.</summary>
    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
        public float OrthographicSize;
        public float NearClipPlane;
        public float FarClipPlane;

        /// <summary>Cinemachine's default lens: 40 degrees, size 10, planes 0.1 and 5000.</summary>
        public static LensSettings Default
        {
            get
            {
                return new LensSettings { FieldOfView = 40f, OrthographicSize = 10f, NearClipPlane = 0.1f, FarClipPlane = 5000f };
            }
        }
    }
}
