using System;
using Velletra.Base.Settings;

namespace Velletra.Comm.Prop
{
    /// <summary>Builds the value-or-error results property values are reported in.</summary>
    public static class Maybes
    {
        public static Maybe<T> Of<T>(T value)
        {
            return new Maybe<T>(value);
        }

        public static Maybe<T> Fail<T>(Exception error)
        {
            return new Maybe<T>(error);
        }
    }
}
