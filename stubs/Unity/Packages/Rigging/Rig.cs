// Stand-in for UnityEngine.Animations.Rigging.Rig (Animation Rigging): a group of constraints with a weight.
using UnityEngine;

namespace UnityEngine.Animations.Rigging
{
    /// <summary>The root of a set of rig constraints.</summary>
    public class Rig : MonoBehaviour
    {
        [SerializeField]
        private float m_Weight = 1f;

        public float weight
        {
            get { return m_Weight; }
            set { m_Weight = Mathf.Clamp01(value); }
        }
    }
}
