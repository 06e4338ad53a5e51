using System;
using System.Globalization;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A byte RGBA colour (drawing colours, web colours).
    /// </summary>
    [Serializable]
    public struct Color4 : IEquatable<Color4>
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color4(byte r, byte g, byte b, byte a = 255)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public Color4F ToColor4F() => new Color4F(r / 255f, g / 255f, b / 255f, a / 255f);

        /// <summary>"#rrggbb", or "#rrggbbaa" when <paramref name="withAlpha"/> is set.</summary>
        public string ToWebColor(bool withAlpha = false) =>
            withAlpha ? $"#{r:x2}{g:x2}{b:x2}{a:x2}" : $"#{r:x2}{g:x2}{b:x2}";

        /// <summary>
        /// Parses a web colour: "#rgb", "#rgba", "#rrggbb" or "#rrggbbaa" (the '#' is optional);
        /// null when the text is not one.
        /// </summary>
        public static Color4? TryParseWebColor(string text)
        {
            if (text == null)
                return null;
            var s = text.Trim();
            if (s.StartsWith("#"))
                s = s.Substring(1);
            if (s.Length == 3 || s.Length == 4)
            {
                var expanded = new char[s.Length * 2];
                for (int i = 0; i < s.Length; i++)
                    expanded[2 * i] = expanded[2 * i + 1] = s[i];
                s = new string(expanded);
            }
            if (s.Length != 6 && s.Length != 8)
                return null;
            if (!uint.TryParse(s, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out var v))
                return null;
            if (s.Length == 6)
                v = (v << 8) | 0xff;
            return new Color4((byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        }

        /// <summary>As <see cref="TryParseWebColor"/>, but throws <see cref="FormatException"/> on bad text.</summary>
        public static Color4 ParseWebColor(string text) =>
            TryParseWebColor(text) ?? throw new FormatException($"'{text}' is not a web colour");

        public static bool operator ==(Color4 x, Color4 y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color4 x, Color4 y) => !(x == y);

        public bool Equals(Color4 other) => this == other;
        public override bool Equals(object obj) => obj is Color4 o && this == o;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => ToWebColor(true);
    }
}
