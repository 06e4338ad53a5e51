// Stand-in for Cinemachine.CinemachineBrain (Cinemachine 2.x): each frame, copies the live virtual camera's pose
// and lens to the Unity camera on the same object (cuts, no blends).
using UnityEngine;

namespace Cinemachine
{
    /// <summary>Drives its Camera from the highest-priority active CinemachineVirtualCamera.</summary>
    [RequireComponent(typeof(Camera))]
    public class CinemachineBrain : MonoBehaviour
    {
        /// <summary>The virtual camera driving the Unity camera, or null.</summary>
        public CinemachineVirtualCamera ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCamera best = null;
                foreach (CinemachineVirtualCamera vcam in FindObjectsOfType<CinemachineVirtualCamera>())
                {
                    if (best == null || vcam.Priority >= best.Priority)
                    {
                        best = vcam;
                    }
                }
                return best;
            }
        }

        private void LateUpdate()
        {
            CinemachineVirtualCamera vcam = ActiveVirtualCamera;
            Camera camera = GetComponent<Camera>();
            if (vcam == null || camera == null)
            {
                return;
            }
            Vector3 position;
            Quaternion rotation;
            vcam.GetPose(out position, out rotation);
            transform.position = position;
            transform.rotation = rotation;
            LensSettings lens = vcam.m_Lens;
            camera.fieldOfView = lens.FieldOfView;
            camera.orthographicSize = lens.OrthographicSize;
            camera.nearClipPlane = lens.NearClipPlane;
            camera.farClipPlane = lens.FarClipPlane;
        }
    }
}
