using System;
using System.Collections.Generic;

namespace Velletra.Base.Settings
{
    /// <summary>
    /// A value or the error that prevented it. Two maybes are equal when both their values and
    /// their errors are, so a setting holding one fires only on a real change.
    /// </summary>
    public sealed class Maybe<T> : IEquatable<Maybe<T>>
    {
        public Maybe(T value)
        {
            Value = value;
        }

        public Maybe(Exception error)
        {
            Error = error;
        }

        /// <summary>The value; the default when there is an error.</summary>
        public T Value { get; }

        /// <summary>Null when there is a value.</summary>
        public Exception Error { get; }

        public bool Equals(Maybe<T> other)
        {
            return other != null && Equals(Error, other.Error) && EqualityComparer<T>.Default.Equals(Value, other.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Maybe<T>);
        }

        public override int GetHashCode()
        {
            return HashCode.Combine(Value, Error);
        }

        public override string ToString()
        {
            return Error != null ? "Error: " + Error.Message : Value?.ToString() ?? "null";
        }
    }
}
