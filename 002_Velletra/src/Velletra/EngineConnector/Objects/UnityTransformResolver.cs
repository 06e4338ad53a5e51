using UnityEngine;
using Velletra.Comm.Prop.TransformProp;

namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// Applies a transform property's value to Unity transforms and matrices.
    /// </summary>
    public static class UnityTransformResolver
    {
        /// <summary><paramref name="parent"/> times the value's local matrix.</summary>
        public static Matrix4x4 ResolveIntoUnityMatrix(TransformComplete complete, Matrix4x4 parent)
        {
            return parent * BaseTransformResolver.ResolveIntoBaseMatrix(complete, null).ToMatrix4x4();
        }

        /// <summary>Sets the transform's local position, rotation and scale to the value.</summary>
        public static void ResolveIntoUnityTransform(TransformComplete complete, Transform transform)
        {
            var srt = complete.CompleteToSrt();
            transform.localPosition = srt.translation.ToVec3();
            transform.localEulerAngles = srt.euler.ToVec3();
            transform.localScale = srt.scale.ToVec3();
        }

        /// <summary>The transform's local position, rotation and scale as a transform property value.</summary>
        public static TransformDataSRT ToSrt(this Transform transform)
        {
            return new TransformDataSRT(transform.localPosition.ToFloat3(), transform.localEulerAngles.ToFloat3(), transform.localScale.ToFloat3());
        }

        /// <summary>The value's rotation as a Unity quaternion.</summary>
        public static Quaternion ResolveOrientation(this TransformComplete complete)
        {
            return Quaternion.Euler(complete.CompleteToSrt().euler.ToVec3());
        }
    }
}
