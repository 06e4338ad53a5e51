/*
 * Holds an integer x and y with value equality: equal components give equal results from ==,
 * Equals and GetHashCode, and the properties X and Y read and write the same public fields.
 */
using System;

namespace Velletra.Base.Math
{
    /// <summary>
    /// A two component integer vector (image resolutions, pixel coordinates).
    /// </summary>
    [Serializable]
    public struct Int2 : IEquatable<Int2>
    {
        public int x;
        public int y;

        public Int2(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int X { get => x; set => x = value; }
        public int Y { get => y; set => y = value; }
        /// <summary>
        /// Divides each component and truncates toward zero: (7, -5) / 2 gives (3, -2).
        /// </summary>
        public static Int2 operator /(Int2 a, int s) => new Int2(a.x / s, a.y / s);
        public static bool operator ==(Int2 a, Int2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Int2 a, Int2 b) => !(a == b);

        public bool Equals(Int2 other) => this == other;
        public override bool Equals(object obj) => obj is Int2 o && this == o;
        public override int GetHashCode() => HashCode.Combine(x, y);
        public override string ToString() => $"({x}, {y})";
    }
}
