// Stand-in for Cinemachine.CinemachineBasicMultiChannelPerlin (Cinemachine 2.x): camera noise.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>Perlin camera shake (no shake is applied here).</summary>
    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
    }
}
