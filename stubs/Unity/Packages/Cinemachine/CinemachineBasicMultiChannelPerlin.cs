// Stand-in for Cinemachine.CinemachineBasicMultiChannelPerlin (Cinemachine 2.x): camera noise settings, as data.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>Perlin camera shake: amplitude and frequency gains (no shake is applied here).</summary>
    public class CinemachineBasicMultiChannelPerlin : MonoBehaviour
    {
        public float m_AmplitudeGain = 1f;

        public float m_FrequencyGain = 1f;
    }
}
