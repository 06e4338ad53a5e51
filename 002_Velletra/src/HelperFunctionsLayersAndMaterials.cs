using System.IO;
using System.Linq;
using UnityEngine;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Layer, material colour and file-name helpers of HelperFunctions.
    /// </summary>
    public static partial class HelperFunctions
    {
        private const string UrpBaseColorName = "_BaseColor";
        private const string LegacyColorName = "_Color";
        private static readonly char[] InvalidFileFolderNameChars =
            Path.GetInvalidFileNameChars().Concat(new[] { '<', '>', ':', '"', '/', '\\', '|', '?', '*' }).Distinct().ToArray();

        /// <summary>
        /// Puts the object and every object below it on the given layer.
        /// </summary>
        public static void SetLayerRecursive(this GameObject go, int layer)
        {
            if (go == null)
                return;
            go.layer = layer;
            var t = go.transform;
            for (int i = 0; i < t.childCount; i++)
                t.GetChild(i).gameObject.SetLayerRecursive(layer);
        }

        /// <summary>
        /// Sets the material's main colour: _BaseColor for URP shaders and _Color for the others.
        /// </summary>
        public static void SetMatColor(this Material mat, Color color)
        {
            var hasBase = mat.HasProperty(UrpBaseColorName);
            if (hasBase)
                mat.SetColor(UrpBaseColorName, color);
            if (!hasBase || mat.HasProperty(LegacyColorName))
                mat.SetColor(LegacyColorName, color);
        }

        /// <summary>
        /// The material's main colour: _BaseColor when it has one, else _Color.
        /// </summary>
        public static Color GetMatColor(this Material mat) =>
            mat.HasProperty(UrpBaseColorName) ? mat.GetColor(UrpBaseColorName) : mat.GetColor(LegacyColorName);

        /// <summary>
        /// The name without the characters that file or folder names may not hold on any platform.
        /// </summary>
        public static string RemoveInvalidFileFolderNameCharacters(string name) =>
            name == null ? null : new string(name.Where(c => !InvalidFileFolderNameChars.Contains(c)).ToArray());
    }
}
