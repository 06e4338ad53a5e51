/*
 * Holds an animation clip as plain data that nothing here checks or plays. Matrix sequences key
 * the transform of a whole component, and single sequences key one named value. Both refer to
 * components by identifier, not by object reference.
 */
using System.Collections.Generic;
using Velletra.Base.Math;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// An animation: keyed transforms and keyed single values of other components.
    /// </summary>
    public class AnimationClipHoloComponent : HoloStreamComponent
    {
        /// <summary>Names one animated value of a component.</summary>
        public class ParameterTarget
        {
            /// <summary>
            /// Resolved against the document's NodesById, as HoloRoot.Find does; an identifier of 0
            /// names no component.
            /// </summary>
            public HoloComponentIdentifier TargetComponent;
            public string ParameterName;
        }

        public class MatrixSequence
        {
            public HoloComponentIdentifier TargetComponent;
            /// <summary>
            /// Starts as an empty array rather than null, so a new sequence has zero keys.
            /// </summary>
            public float[] Times = new float[0];
            public List<Matrix34> Values = new List<Matrix34>();
        }

        public class SingleSequence
        {
            public ParameterTarget TargetParameter;
            public float[] Times = new float[0];
            public float[] Values = new float[0];
        }

        public string Name;
        public int Layer;
        public float Length;
        public bool Loop;
        public List<MatrixSequence> MatrixSequences = new List<MatrixSequence>();
        public List<SingleSequence> SingleSequences = new List<SingleSequence>();
    }
}
