/*
 * Turns a holo audio component into an AudioSource. The bytes are decoded to interleaved float
 * samples on a worker thread: MP3 and Ogg Vorbis through their libraries, anything else as WAV by
 * a small RIFF parser. On the main thread an AudioClip is then filled, and an AudioSource on a new
 * child object takes the component's loop, volume, spatial blend and play-on-awake settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using NLayer;
using NVorbis;
using UnityEngine;
using Velletra.Holo.HoloComponents;

namespace Velletra.EngineConnector.Content.DefaultHoloComponents
{
    /// <summary>
    /// Engine-side loading shared by the holo component factories.
    /// </summary>
    public static class DefaultHoloComponentFactory
    {
        /// <summary>
        /// Decodes the component's sound (by its extension: MP3, Ogg Vorbis, else WAV) on a worker
        /// thread and adds an AudioSource playing it on an object of its own under <paramref name="o"/>
        /// (the node that carries it stays a part of the model).
        /// </summary>
        public static async Task<AudioSource> DoLoadAudioComponent(GameObject o, AudioAssetHoloStreamComponent component, IUnityScheduler sched)
        {
            var wav = await sched.ExecInWorkerThreadTask(() => Decode(component.Extension, component.AudioData));
            // Unity objects are made on the main thread, so the clip and source are built after
            // the decode.
            return await sched.ExecInMainThreadTask(() =>
            {
                // The clip length is given in sample frames: 88 200 stereo samples make 44 100
                // frames.
                var clip = AudioClip.Create(component.Name ?? "Audio" + component.ComponentId, wav.Samples.Length / wav.Channels, wav.Channels, wav.Frequency, false);
                clip.SetData(wav.Samples, 0);
                var holder = new GameObject(clip.name);
                holder.transform.SetParent(o.transform, false);
                var source = holder.AddComponent<AudioSource>();
                source.clip = clip;
                source.loop = component.Loop;
                source.volume = component.Volume;
                source.spatialBlend = component.SpatialBlend;
                source.playOnAwake = component.PlayOnAwake;
                return source;
            });
        }

        /// <summary>
        /// Samples are interleaved by channel, so their count is frames × Channels.
        /// </summary>
        public class WavData
        {
            public int Channels;
            public int Frequency;
            public float[] Samples;
        }

        /// <summary>Decodes a sound file by its extension: ".mp3" and ".ogg" (Vorbis) through their decoders, else WAV.</summary>
        public static WavData Decode(string extension, byte[] data)
        {
            // The extension is matched exactly, so ".MP3" is read as WAV.
            switch (extension)
            {
                case ".mp3":
                    using (var mp3 = new MpegFile(new MemoryStream(data)))
                        return ReadAll(mp3.Channels, mp3.SampleRate, mp3.ReadSamples);
                case ".ogg":
                    using (var ogg = new VorbisReader(new MemoryStream(data), true))
                        return ReadAll(ogg.Channels, ogg.SampleRate, ogg.ReadSamples);
                default:
                    return DecodeWav(data);
            }
        }

        static WavData ReadAll(int channels, int rate, Func<float[], int, int, int> read)
        {
            var samples = new List<float>();
            // The buffer holds 4096 whole frames per read, and reading stops when the decoder
            // returns 0.
            var buffer = new float[4096 * channels];
            for (int n; (n = read(buffer, 0, buffer.Length)) > 0;)
                samples.AddRange(new ArraySegment<float>(buffer, 0, n));
            return new WavData { Channels = channels, Frequency = rate, Samples = samples.ToArray() };
        }

        /// <summary>Reads a RIFF/WAVE file into interleaved samples in -1..1.</summary>
        public static WavData DecodeWav(byte[] data)
        {
            // Twelve bytes is the RIFF header: the tag, the size and the WAVE form type.
            if (data == null || data.Length < 12)
                throw new InvalidDataException("No audio data.");
            using var r = new BinaryReader(new MemoryStream(data));
            if (new string(r.ReadChars(4)) != "RIFF")
                throw new InvalidDataException("Audio is not a WAV file.");
            r.ReadInt32();
            if (new string(r.ReadChars(4)) != "WAVE")
                throw new InvalidDataException("Audio is not a WAV file.");
            int format = 0, channels = 0, rate = 0, bits = 0;
            // Walks the chunks, each an 8-byte id and size header followed by its body.
            while (r.BaseStream.Position + 8 <= r.BaseStream.Length)
            {
                var id = new string(r.ReadChars(4));
                int size = r.ReadInt32();
                // Chunk bodies are padded to an even length: a 7-byte chunk ends 8 bytes on.
                long next = r.BaseStream.Position + size + (size & 1);
                if (id == "fmt ")
                {
                    format = r.ReadInt16();
                    channels = r.ReadInt16();
                    rate = r.ReadInt32();
                    // Byte rate and block align are skipped, and any further fmt bytes are passed
                    // over by the jump to the next chunk.
                    r.ReadInt32();
                    r.ReadInt16();
                    bits = r.ReadInt16();
                }
                else if (id == "data")
                {
                    // A data chunk is only read once a fmt chunk has given the channels and the
                    // sample size.
                    if (channels <= 0 || bits == 0)
                        throw new InvalidDataException("WAV data before its format.");
                    int bytes = bits / 8;
                    // The count is clamped to the bytes present: 16-bit data declaring 1000 bytes
                    // with only 600 left gives 300 samples.
                    int count = (int)System.Math.Min(size, r.BaseStream.Length - r.BaseStream.Position) / bytes;
                    var samples = new float[count];
                    for (int i = 0; i < count; i++)
                        samples[i] = ReadSample(r, format, bits);
                    return new WavData { Channels = channels, Frequency = rate, Samples = samples };
                }
                r.BaseStream.Position = next;
            }
            throw new InvalidDataException("WAV file without data.");
        }

        /// <summary>
        /// Format 3 is IEEE float, accepted only at 32 bits; format 1 is integer PCM scaled into
        /// −1..1.
        /// </summary>
        static float ReadSample(BinaryReader r, int format, int bits)
        {
            if (format == 3 && bits == 32)
                return r.ReadSingle();
            if (format != 1)
                throw new InvalidDataException("Unsupported WAV encoding " + format + ".");
            switch (bits)
            {
                // 8-bit PCM is unsigned around 128: 0 gives −1 and 255 gives about 0.99.
                case 8: return (r.ReadByte() - 128) / 128f;
                case 16: return r.ReadInt16() / 32768f;
                case 24:
                    var b = r.ReadBytes(3);
                    // The three little-endian bytes go to the top of an int, and the arithmetic
                    // shift back extends the sign: bytes 00 00 80 give −8388608, so −1.
                    return ((b[2] << 24 | b[1] << 16 | b[0] << 8) >> 8) / 8388608f;
                case 32: return r.ReadInt32() / 2147483648f;
                default: throw new InvalidDataException("Unsupported WAV sample size " + bits + ".");
            }
        }
    }
}
