using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A float RGBA colour, nominally 0..1 per channel (values outside are allowed, e.g. for
    /// additive shader colours).
    /// </summary>
    [Serializable]
    public struct Color4F : IEquatable<Color4F>
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color4F(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public float R { get => r; set => r = value; }
        public float G { get => g; set => g = value; }
        public float B { get => b; set => b = value; }
        public float A { get => a; set => a = value; }

        public static Color4F White => new Color4F(1, 1, 1, 1);
        public static Color4F Black => new Color4F(0, 0, 0, 1);
        public static Color4F Blue => new Color4F(0, 0, 1, 1);
        public static Color4F Cyan => new Color4F(0, 1, 1, 1);

        /// <summary>This colour with its alpha replaced.</summary>
        public Color4F WithAlpha(float alpha) => new Color4F(r, g, b, alpha);

        /// <summary>The colour as bytes, each channel clamped to 0..1 and rounded.</summary>
        public Color4 ToColor4() => new Color4(ToByte(r), ToByte(g), ToByte(b), ToByte(a));

        /// <summary>This colour itself, as <see cref="Color4.ToColor4F"/> gives for a byte colour (op colours read either way).</summary>
        public Color4F ToColor4F() => this;

        /// <summary>The colour as "#rrggbb", or "#rrggbbaa" when <paramref name="withAlpha"/> is set.</summary>
        public string ToWebColor(bool withAlpha = false) => ToColor4().ToWebColor(withAlpha);

        static byte ToByte(float v) => (byte)MathF.Round(Interp.Clamp(v, 0f, 1f) * 255f);
        public static bool operator ==(Color4F x, Color4F y) => x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a;
        public static bool operator !=(Color4F x, Color4F y) => !(x == y);

        public bool Equals(Color4F other) => this == other;
        public override bool Equals(object obj) => obj is Color4F o && this == o;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);
        public override string ToString() => $"RGBA({r}, {g}, {b}, {a})";
    }
}
