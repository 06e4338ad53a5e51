// Stand-in for AsyncImageLoader's FreeImage binding: the image formats the callers name.
namespace AsyncImageLoader
{
    public static class FreeImage
    {
        public enum Format
        {
            FIF_UNKNOWN = -1,
            FIF_BMP,
            FIF_JPEG,
            FIF_PNG,
            FIF_DDS,
            FIF_HDR,
            FIF_EXR,
            FIF_WEBP
        }
    }
}
