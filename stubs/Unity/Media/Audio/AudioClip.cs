// Stand-in for UnityEngine.AudioClip: PCM sample data kept in memory (nothing is played).
using System;

namespace UnityEngine
{
    /// <summary>Interleaved float samples with their channel count and frequency.</summary>
    public sealed class AudioClip : Object
    {
        private float[] sampleData;

        private AudioClip()
        {
        }

        /// <summary>Samples per channel.</summary>
        public int samples { get; private set; }

        public int channels { get; private set; }

        public int frequency { get; private set; }

        /// <summary>Length in seconds.</summary>
        public float length
        {
            get { return frequency > 0 ? (float)samples / frequency : 0f; }
        }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            if (channels <= 0 || frequency <= 0 || lengthSamples < 0)
            {
                throw new ArgumentException("Audio clip needs a positive channel count and frequency and a length >= 0");
            }
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.channels = channels;
            clip.frequency = frequency;
            clip.sampleData = new float[lengthSamples * channels];
            return clip;
        }

        /// <summary>Copies interleaved samples starting at sample <paramref name="offsetSamples"/> into <paramref name="data"/>, wrapping at the end.</summary>
        public bool GetData(float[] data, int offsetSamples)
        {
            if (sampleData.Length == 0)
            {
                return false;
            }
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = sampleData[(start + i) % sampleData.Length];
            }
            return true;
        }

        /// <summary>Writes interleaved samples starting at sample <paramref name="offsetSamples"/>, wrapping at the end.</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (sampleData.Length == 0)
            {
                return false;
            }
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++)
            {
                sampleData[(start + i) % sampleData.Length] = data[i];
            }
            return true;
        }
    }
}
