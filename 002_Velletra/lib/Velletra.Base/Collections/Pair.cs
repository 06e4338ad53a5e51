/*
 * Bundles two values of any types into one object whose equality and hash code follow both values,
 * so pairs compare by content. Equals uses each type's default comparer, so two pairs holding null
 * in the same place count as equal.
 */
using System;
using System.Collections.Generic;

namespace Velletra.Base.Collections
{
    /// <summary>
    /// Two values held together.
    /// </summary>
    [Serializable]
    public class Pair<TA, TB> : IEquatable<Pair<TA, TB>>
    {
        public TA A;
        public TB B;

        public Pair()
        {
        }

        public Pair(TA a, TB b)
        {
            A = a;
            B = b;
        }

        public bool Equals(Pair<TA, TB> other) =>
            other != null && EqualityComparer<TA>.Default.Equals(A, other.A) && EqualityComparer<TB>.Default.Equals(B, other.B);

        public override bool Equals(object obj) => obj is Pair<TA, TB> p && Equals(p);
        public override int GetHashCode() => HashCode.Combine(A, B);
        public override string ToString() => $"({A}, {B})";
    }
}
