using System.Collections.Generic;
using UnityEngine;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Extension methods on Unity types used across the app.
    /// </summary>
    public static class UnityExtensions
    {
        /// <summary>Whether the object has a live component of type <typeparamref name="T"/> (a class or an interface).</summary>
        public static bool HasComponent<T>(this GameObject go)
        {
            return go != null && go.GetComponent(typeof(T)) != null;
        }

        /// <summary>Unity Euler angles (degrees) of a rotation that faces along <paramref name="direction"/>, up kept up.</summary>
        public static Vector3 DirectionToEulerAngles(this Vector3 direction)
        {
            return direction.sqrMagnitude < 1E-12f ? Vector3.zero : Quaternion.LookRotation(direction).eulerAngles;
        }

        /// <summary>The vector with each axis multiplied by the mask's axis (0 drops the axis, 1 keeps it).</summary>
        public static Vector3 AxisMask(this Vector3 v, Vector3 mask)
        {
            return Vector3.Scale(v, mask);
        }

        /// <summary>The matrix's forward (+Z) axis.</summary>
        public static Vector3 GetForward(this Matrix4x4 m)
        {
            return m.MultiplyVector(Vector3.forward);
        }

        /// <summary>Whether the material, or one of the same name and shader, is already a key.</summary>
        public static bool MatInDictionary(this Dictionary<Material, List<GameObject>> dict, Material mat)
        {
            return FindKey(dict, mat) != null;
        }

        /// <summary>The object list of the material's key (see <see cref="MatInDictionary"/>); null when there is none.</summary>
        public static List<GameObject> GetMatFromDictionary(this Dictionary<Material, List<GameObject>> dict, Material mat)
        {
            var key = FindKey(dict, mat);
            return key == null ? null : dict[key];
        }

        static Material FindKey(Dictionary<Material, List<GameObject>> dict, Material mat)
        {
            if (mat == null)
                return null;
            if (dict.ContainsKey(mat))
                return mat;
            foreach (var key in dict.Keys)
            {
                if (key != null && key.name == mat.name && key.shader == mat.shader)
                    return key;
            }
            return null;
        }
    }
}
