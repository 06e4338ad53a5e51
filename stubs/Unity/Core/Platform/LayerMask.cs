// Stand-in for UnityEngine.LayerMask (Unity engine): a 32-bit layer mask and the project's layer
// names (Unity's built-in layers plus the custom ones the program asks for by name).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The project's layer table (Unity keeps it in TagManager); unnamed slots are empty.</summary>
        static readonly string[] s_LayerNames =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI",
            "SessionObjects", "StaticObjects", "Avatar", "VrUI", "HiddenInAr", "FocusColliders",
            "ReflectionProbeVisible", "OnlyInSpectator", "OnlyInSpectatorOverlay", "OnlyInSecondarySpectatorOverlay",
            "NotInSpectator", "TextureRender1", "InvisibleBallLayer", "InvisibleAvatarLayer", "ExportLayer",
            "CurrentlyExporting", "ArCalibrationTools", "MenuAvatarLayer", "VrAvatarPointer",
            "", "", "", "", "", "", "",
        };

        int m_Mask;

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        /// <summary>The layer index of a name, -1 when no layer has that name.</summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_LayerNames, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            if (layerNames == null) throw new ArgumentNullException("layerNames");
            int mask = 0;
            foreach (string n in layerNames)
            {
                int layer = NameToLayer(n);
                if (layer != -1) mask |= 1 << layer;
            }
            return mask;
        }
    }
}
