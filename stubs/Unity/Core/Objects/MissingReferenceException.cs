// Stand-in for UnityEngine.MissingReferenceException (Unity engine): thrown when a destroyed object is used.
using System;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException()
        {
        }

        public MissingReferenceException(string message)
            : base(message)
        {
        }
    }
}
