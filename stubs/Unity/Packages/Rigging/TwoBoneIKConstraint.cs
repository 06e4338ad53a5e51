// Stand-in for UnityEngine.Animations.Rigging.TwoBoneIKConstraint (Animation Rigging): settings as data.
namespace UnityEngine.Animations.Rigging
{
    /// <summary>Two-bone IK (arm or leg) towards a target; not evaluated here.</summary>
    public class TwoBoneIKConstraint : MonoBehaviour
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
