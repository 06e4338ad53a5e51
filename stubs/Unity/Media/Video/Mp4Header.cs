// Part of the VideoPlayer stand-in: reads the size, duration and frame rate from an MP4/QuickTime file's
// moov box (mvhd, and the video track's tkhd, mdhd and stts), without decoding any frame.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Video
{
    /// <summary>What an MP4/QuickTime header says about its video track.</summary>
    internal sealed class Mp4Header
    {
        public uint Width;
        public uint Height;
        public double Length;
        public float FrameRate;

        /// <summary>The header of the file at <paramref name="path"/>, or null if it is not a readable MP4/QuickTime file.</summary>
        public static Mp4Header Read(string path)
        {
            try
            {
                return ReadFile(path);
            }
            catch (IndexOutOfRangeException)
            {
                return null;
            }
            catch (EndOfStreamException)
            {
                return null;
            }
        }

        private static Mp4Header ReadFile(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                Mp4Header header = new Mp4Header();
                long moovStart;
                long moovEnd;
                if (!FindBox(stream, 0, stream.Length, "moov", out moovStart, out moovEnd))
                {
                    return null;
                }
                long start;
                long end;
                if (FindBox(stream, moovStart, moovEnd, "mvhd", out start, out end))
                {
                    byte[] mvhd = ReadBytes(stream, start, end);
                    int v = mvhd[0];
                    uint timescale = BigEndian32(mvhd, v == 1 ? 20 : 12);
                    ulong duration = v == 1 ? BigEndian64(mvhd, 24) : BigEndian32(mvhd, 16);
                    header.Length = timescale > 0 ? (double)duration / timescale : 0;
                }
                long pos = moovStart;
                while (FindBox(stream, pos, moovEnd, "trak", out start, out end))
                {
                    pos = end;
                    long tkhdStart;
                    long tkhdEnd;
                    if (!FindBox(stream, start, end, "tkhd", out tkhdStart, out tkhdEnd))
                    {
                        continue;
                    }
                    byte[] tkhd = ReadBytes(stream, tkhdStart, tkhdEnd);
                    uint w = BigEndian32(tkhd, tkhd.Length - 8) >> 16;
                    uint h = BigEndian32(tkhd, tkhd.Length - 4) >> 16;
                    if (w == 0 || h == 0)
                    {
                        continue;
                    }
                    header.Width = w;
                    header.Height = h;
                    header.FrameRate = TrackFrameRate(stream, start, end);
                    return header;
                }
                return null;
            }
        }

        /// <summary>Samples per second of a track: the stts sample count over the mdhd duration.</summary>
        private static float TrackFrameRate(Stream stream, long trakStart, long trakEnd)
        {
            long mdiaStart;
            long mdiaEnd;
            long start;
            long end;
            if (!FindBox(stream, trakStart, trakEnd, "mdia", out mdiaStart, out mdiaEnd) || !FindBox(stream, mdiaStart, mdiaEnd, "mdhd", out start, out end))
            {
                return 0f;
            }
            byte[] mdhd = ReadBytes(stream, start, end);
            int v = mdhd[0];
            uint timescale = BigEndian32(mdhd, v == 1 ? 20 : 12);
            ulong duration = v == 1 ? BigEndian64(mdhd, 24) : BigEndian32(mdhd, 16);
            long minfStart;
            long minfEnd;
            long stblStart;
            long stblEnd;
            if (duration == 0 || !FindBox(stream, mdiaStart, mdiaEnd, "minf", out minfStart, out minfEnd)
                || !FindBox(stream, minfStart, minfEnd, "stbl", out stblStart, out stblEnd)
                || !FindBox(stream, stblStart, stblEnd, "stts", out start, out end))
            {
                return 0f;
            }
            byte[] stts = ReadBytes(stream, start, end);
            uint entries = BigEndian32(stts, 4);
            ulong samples = 0;
            for (uint i = 0; i < entries && 8 + i * 8 + 8 <= stts.Length; i++)
            {
                samples += BigEndian32(stts, 8 + (int)i * 8);
            }
            return (float)(samples / ((double)duration / timescale));
        }

        /// <summary>Finds the first child box of a type between two offsets; start/end delimit its payload.</summary>
        private static bool FindBox(Stream stream, long from, long to, string type, out long start, out long end)
        {
            byte[] head = new byte[16];
            long pos = from;
            while (pos + 8 <= to)
            {
                stream.Position = pos;
                if (stream.Read(head, 0, 8) < 8)
                {
                    break;
                }
                long size = BigEndian32(head, 0);
                int headerSize = 8;
                if (size == 1)
                {
                    if (stream.Read(head, 8, 8) < 8)
                    {
                        break;
                    }
                    size = (long)BigEndian64(head, 8);
                    headerSize = 16;
                }
                else if (size == 0)
                {
                    size = to - pos;
                }
                if (size < headerSize)
                {
                    break;
                }
                if (Encoding.ASCII.GetString(head, 4, 4) == type)
                {
                    start = pos + headerSize;
                    end = Math.Min(pos + size, to);
                    return true;
                }
                pos += size;
            }
            start = 0;
            end = 0;
            return false;
        }

        private static byte[] ReadBytes(Stream stream, long start, long end)
        {
            byte[] data = new byte[Math.Max(0, Math.Min(end - start, 1 << 24))];
            stream.Position = start;
            int read = 0;
            while (read < data.Length)
            {
                int n = stream.Read(data, read, data.Length - read);
                if (n <= 0)
                {
                    throw new EndOfStreamException("Truncated video header");
                }
                read += n;
            }
            return data;
        }

        private static uint BigEndian32(byte[] b, int o)
        {
            return (uint)(b[o] << 24 | b[o + 1] << 16 | b[o + 2] << 8 | b[o + 3]);
        }

        private static ulong BigEndian64(byte[] b, int o)
        {
            return (ulong)BigEndian32(b, o) << 32 | BigEndian32(b, o + 4);
        }
    }
}
