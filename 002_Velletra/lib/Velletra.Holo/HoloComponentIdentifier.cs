using System;

namespace Velletra.Holo
{
    /// <summary>
    /// Names one component of a <see cref="HoloRoot"/>; unique within its document.
    /// </summary>
    [Serializable]
    public struct HoloComponentIdentifier : IEquatable<HoloComponentIdentifier>
    {
        public int ComponentId;

        public HoloComponentIdentifier(int componentId)
        {
            ComponentId = componentId;
        }

        /// <summary>True for an identifier that names no component (0).</summary>
        public bool IsNone => ComponentId == 0;

        public bool Equals(HoloComponentIdentifier other) => ComponentId == other.ComponentId;

        public override bool Equals(object obj) => obj is HoloComponentIdentifier o && Equals(o);

        public override int GetHashCode() => ComponentId;

        public override string ToString() => ComponentId.ToString();
    }
}
