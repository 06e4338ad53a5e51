/*
 * Finds the orientation tag by walking a JPEG's marker segments to its Exif block and scanning the
 * first TIFF directory. A texture is turned upright by copying its pixels into a new texture,
 * transposed for quarter turns.
 */
using UnityEngine;

namespace Velletra.EngineConnector.Content
{
    /// <summary>
    /// The EXIF orientation tag of a JPEG (1 upright, 3 upside down, 6 turned right, 8 turned left)
    /// and turning a texture upright by it.
    /// </summary>
    public static class ExifOrientation
    {
        /// <summary>The orientation, 1 when the data carries none.</summary>
        public static int Read(byte[] jpeg)
        {
            if (jpeg == null || jpeg.Length < 4 || jpeg[0] != 0xFF || jpeg[1] != 0xD8)
                return 1;
            int p = 2;
            // Each segment is FF, a marker byte and a big-endian length that counts the two length
            // bytes but not the marker.
            while (p + 4 <= jpeg.Length && jpeg[p] == 0xFF)
            {
                int marker = jpeg[p + 1];
                int len = (jpeg[p + 2] << 8) | jpeg[p + 3];
                // The TIFF header starts 10 bytes into an APP1 segment, after the marker, the
                // length and the six-byte Exif identifier; all reads stop at the segment's end.
                if (marker == 0xE1 && p + 10 <= jpeg.Length && jpeg[p + 4] == 'E' && jpeg[p + 5] == 'x' && jpeg[p + 6] == 'i' && jpeg[p + 7] == 'f')
                    return ReadTiff(jpeg, p + 10, System.Math.Min(jpeg.Length, p + 2 + len));
                // Start of scan: image data follows, and no further segments are looked at.
                if (marker == 0xDA)
                    break;
                p += 2 + len;
            }
            return 1;
        }

        static int ReadTiff(byte[] d, int tiff, int end)
        {
            if (tiff + 8 > end)
                return 1;
            // "II" marks little-endian; anything else is read as big-endian.
            bool little = d[tiff] == 'I';
            int U16(int at) => little ? d[at] | (d[at + 1] << 8) : (d[at] << 8) | d[at + 1];
            int U32(int at) => little ? d[at] | (d[at + 1] << 8) | (d[at + 2] << 16) | (d[at + 3] << 24) : (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
            // The offset of the first directory, stored at byte 4, counts from the TIFF header.
            int ifd = tiff + U32(tiff + 4);
            if (ifd + 2 > end)
                return 1;
            int count = U16(ifd);
            for (int i = 0; i < count; i++)
            {
                int e = ifd + 2 + i * 12;
                if (e + 12 > end)
                    break;
                // Directory entries are 12 bytes each; tag 0x0112 is the orientation, and its
                // short value sits 8 bytes into the entry.
                if (U16(e) == 0x0112)
                    return U16(e + 8);
            }
            return 1;
        }

        /// <summary>The upright texture (a new one for orientations 3, 6 and 8, else the same).</summary>
        public static Texture2D Apply(Texture2D tex, int orientation)
        {
            if (orientation != 3 && orientation != 6 && orientation != 8)
                return tex;
            int w = tex.width, h = tex.height;
            var src = tex.GetPixels32();
            bool turn = orientation != 3;
            // Quarter turns swap width and height, so 4×2 becomes 2×4.
            int nw = turn ? h : w, nh = turn ? w : h;
            var dst = new Color32[src.Length];
            for (int y = 0; y < h; y++)
            {
                for (int x = 0; x < w; x++)
                {
                    int nx, ny;
                    if (orientation == 3) { nx = w - 1 - x; ny = h - 1 - y; }
                    else if (orientation == 6) { nx = y; ny = w - 1 - x; }
                    else { nx = h - 1 - y; ny = x; }
                    dst[ny * nw + nx] = src[y * w + x];
                }
            }
            var r = new Texture2D(nw, nh, TextureFormat.RGBA32, false) { name = tex.name, filterMode = tex.filterMode };
            r.SetPixels32(dst);
            r.Apply();
            // The input texture is destroyed, so callers must keep only the texture returned.
            Object.Destroy(tex);
            return r;
        }
    }
}
