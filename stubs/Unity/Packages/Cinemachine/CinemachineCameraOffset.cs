// Stand-in for Cinemachine.CinemachineCameraOffset (Cinemachine 2.x): shifts a virtual camera in its own axes.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>An offset applied to the virtual camera's position, in camera space.</summary>
    public class CinemachineCameraOffset : MonoBehaviour
    {
        public Vector3 m_Offset = Vector3.zero;
    }
}
