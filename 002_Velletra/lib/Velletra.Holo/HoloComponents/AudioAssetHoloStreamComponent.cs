namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A sound played from its node, kept encoded as in its source file.
    /// </summary>
    public class AudioAssetHoloStreamComponent : HoloStreamComponent
    {
        public string Name;
        public string Extension;
        public byte[] AudioData;
        public bool Loop;
        public bool PlayOnAwake;
        public float Volume = 1f;

        /// <summary>0 plays flat, 1 fully positional.</summary>
        public float SpatialBlend = 1f;
    }
}
