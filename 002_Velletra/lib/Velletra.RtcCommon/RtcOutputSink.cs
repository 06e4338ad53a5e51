using System;
using Newtonsoft.Json;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// An audio output device (speaker, headset) as the RTC system names
    /// it. Two sources are equal when their id and name are equal; a null id means the default
    /// device.
    /// </summary>
    public class RtcOutputSink : IEquatable<RtcOutputSink>
    {
        public string Id;
        public string Name;

        /// <summary>Reads a source saved with <see cref="ToJson"/>; null or empty text gives null.</summary>
        public static RtcOutputSink FromJson(string json)
        {
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<RtcOutputSink>(json);
        }

        /// <summary>Compact JSON; the same source always gives the same text.</summary>
        public string ToJson() => JsonSerializerHelperRtcOutputSink.Serialize(this);

        public bool Equals(RtcOutputSink other) => other != null && Id == other.Id && Name == other.Name;

        public override bool Equals(object obj) => Equals(obj as RtcOutputSink);

        public override int GetHashCode() => HashCode.Combine(Id, Name);

        public override string ToString() => $"{Name} ({Id ?? "default"})";
    }
}
