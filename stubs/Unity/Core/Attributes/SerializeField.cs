// Stand-in for UnityEngine.SerializeField (Unity engine): marks a field that
// Unity serializes (Instantiate copies it).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
