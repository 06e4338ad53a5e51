namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// An image, kept encoded (PNG, JPEG, ...) as in its source file.
    /// </summary>
    public class TextureAssetHoloStreamComponent : HoloStreamComponent
    {
        public enum ImageFilteringEnum
        {
            Default,
            Bilinear,
            Nearest
        }

        public string Name;

        /// <summary>The file extension of <see cref="ImageData"/>, with the dot (".png").</summary>
        public string Extension;
        public byte[] ImageData;
        public ImageFilteringEnum ImageFiltering;
        public bool IsLinear;
    }
}
