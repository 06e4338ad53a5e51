// Stand-in for UnityEngine.UnityException (Unity engine): errors the engine raises.
using System;

namespace UnityEngine
{
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message)
            : base(message)
        {
        }
    }
}
