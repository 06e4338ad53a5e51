// Stand-in for Cinemachine.CinemachineVirtualCamera (Cinemachine 2.x): a camera pose and lens that the
// CinemachineBrain copies to the Unity camera when this is the live virtual camera.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>
    /// A virtual camera. Its pose is its own transform; with Follow set it sits on the target, and with LookAt set
    /// it turns to face that target (hard lock and hard look-at).
    /// </summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        /// <summary>The live virtual camera is the active one with the highest priority.</summary>
        public int Priority = 10;

        public LensSettings m_Lens = LensSettings.Default;

        public Transform Follow;

        public Transform LookAt;

        /// <summary>The position and rotation this virtual camera gives the Unity camera.</summary>
        internal void GetPose(out Vector3 position, out Quaternion rotation)
        {
            position = Follow != null ? Follow.position : transform.position;
            rotation = transform.rotation;
            if (LookAt != null && (LookAt.position - position).sqrMagnitude > 1e-8f)
            {
                rotation = Quaternion.LookRotation(LookAt.position - position, Vector3.up);
            }
            CinemachineCameraOffset offset = GetComponent<CinemachineCameraOffset>();
            if (offset != null && offset.enabled)
            {
                position += rotation * offset.m_Offset;
            }
        }
    }
}
