using Velletra.Base.Math;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// The document's own metadata; the first root of a .holo, read alone by
    /// <see cref="HoloIO.LoadHoloMetadata"/>.
    /// </summary>
    public class RootMetadataHoloStreamComponent : MetadataHoloStreamComponent
    {
        public string ObjectName;

        /// <summary>True when coordinates are already in Unity's left-handed space.</summary>
        public bool LeftHanded;

        /// <summary>The bounds of every mesh in the document, in document space.</summary>
        public AxisAlignedBoundingBox OverallBounds;
    }
}
