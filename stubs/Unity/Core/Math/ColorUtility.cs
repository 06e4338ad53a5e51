// Stand-in for UnityEngine.ColorUtility (Unity engine): HTML colour strings.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        static readonly Dictionary<string, Color> s_Named = new Dictionary<string, Color>(StringComparer.OrdinalIgnoreCase)
        {
            { "red", Color.red }, { "cyan", Color.cyan }, { "blue", Color.blue }, { "darkblue", new Color(0f, 0f, 0.627451f) },
            { "lightblue", new Color(0.6784314f, 0.8470588f, 0.9019608f) }, { "purple", new Color(0.5019608f, 0f, 0.5019608f) },
            { "yellow", new Color(1f, 1f, 0f) }, { "lime", new Color(0f, 1f, 0f) }, { "fuchsia", Color.magenta }, { "magenta", Color.magenta },
            { "white", Color.white }, { "silver", new Color(0.7529412f, 0.7529412f, 0.7529412f) }, { "grey", new Color(0.5019608f, 0.5019608f, 0.5019608f) },
            { "gray", new Color(0.5019608f, 0.5019608f, 0.5019608f) }, { "black", Color.black }, { "orange", new Color(1f, 0.6470588f, 0f) },
            { "brown", new Color(0.6470588f, 0.1647059f, 0.1647059f) }, { "maroon", new Color(0.5019608f, 0f, 0f) },
            { "green", new Color(0f, 0.5019608f, 0f) }, { "olive", new Color(0.5019608f, 0.5019608f, 0f) }, { "navy", new Color(0f, 0f, 0.5019608f) },
            { "teal", new Color(0f, 0.5019608f, 0.5019608f) }, { "aqua", Color.cyan },
        };

        /// <summary>Parses "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or a colour name.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = new Color(0f, 0f, 0f, 1f);
            if (string.IsNullOrEmpty(htmlString)) return false;
            if (htmlString[0] != '#')
            {
                return s_Named.TryGetValue(htmlString, out color);
            }
            string hex = htmlString.Substring(1);
            if (hex.Length == 3 || hex.Length == 4)
            {
                char[] doubled = new char[hex.Length * 2];
                for (int i = 0; i < hex.Length; i++)
                {
                    doubled[i * 2] = hex[i];
                    doubled[i * 2 + 1] = hex[i];
                }
                hex = new string(doubled);
            }
            if (hex.Length != 6 && hex.Length != 8) return false;
            if (!uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value)) return false;
            if (hex.Length == 6) value = (value << 8) | 0xFF;
            color = new Color32((byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value);
            return true;
        }

        public static string ToHtmlStringRGBA(Color color)
        {
            Color32 c = color;
            return string.Format("{0:X2}{1:X2}{2:X2}{3:X2}", c.r, c.g, c.b, c.a);
        }
    }
}
