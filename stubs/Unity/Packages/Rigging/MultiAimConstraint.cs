// Stand-in for UnityEngine.Animations.Rigging.MultiAimConstraint and MultiAimConstraintData (Animation Rigging):
// settings as data; the aim is not evaluated.
using System;

namespace UnityEngine.Animations.Rigging
{
    /// <summary>Turns a constrained object to face the weighted sources.</summary>
    public class MultiAimConstraint : MonoBehaviour
    {
        [SerializeField]
        private MultiAimConstraintData m_Data = new MultiAimConstraintData { limits = new Vector2(-180f, 180f), aimAxis = MultiAimConstraintData.Axis.Z, upAxis = MultiAimConstraintData.Axis.Y, worldUpAxis = MultiAimConstraintData.Axis.Y, constrainedXAxis = true, constrainedYAxis = true, constrainedZAxis = true };

        /// <summary>The constraint's settings, changed in place.</summary>
        public ref MultiAimConstraintData data
        {
            get { return ref m_Data; }
        }
    }

    /// <summary>The settings of a MultiAimConstraint.</summary>
    [Serializable]
    public struct MultiAimConstraintData
    {
        public enum Axis
        {
            X,
            X_NEG,
            Y,
            Y_NEG,
            Z,
            Z_NEG,
        }

        public Transform constrainedObject { get; set; }

        public WeightedTransformArray sourceObjects { get; set; }

        /// <summary>Minimum and maximum aim angles in degrees.</summary>
        public Vector2 limits { get; set; }

        public bool constrainedXAxis { get; set; }

        public bool constrainedYAxis { get; set; }

        public bool constrainedZAxis { get; set; }

        public Axis aimAxis { get; set; }

        public Axis upAxis { get; set; }

        public Axis worldUpAxis { get; set; }
    }
}
