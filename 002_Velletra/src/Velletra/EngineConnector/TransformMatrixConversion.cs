using UnityEngine;
using Velletra.Base.Math;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Unity position, rotation and scale to and from Velletra.Base.Math matrices.
    /// </summary>
    public static class TransformMatrixConversion
    {
        public static Matrix34 UnityToMatrix(Vector3 position, Quaternion rotation, Vector3 scale) =>
            Matrix4x4.TRS(position, rotation, scale).ToMatrix34();

        public static Matrix34 UnityToMatrix(Transform localTransform) =>
            UnityToMatrix(localTransform.localPosition, localTransform.localRotation, localTransform.localScale);
    }
}
