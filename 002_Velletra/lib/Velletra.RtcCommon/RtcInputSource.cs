using System;
using Newtonsoft.Json;

namespace Velletra.RtcCommon
{
    /// <summary>
    /// An audio or video input device (microphone, camera, shared window) as the RTC system names
    /// it. Two sources are equal when their id and name are equal; a null id means the default
    /// device.
    /// </summary>
    public class RtcInputSource : IEquatable<RtcInputSource>
    {
        public string Id;
        public string Name;

        /// <summary>The video of a user who sends no picture: their video source until they choose one.</summary>
        public static RtcInputSource Black => new RtcInputSource { Id = "black", Name = "Black" };

        /// <summary>Reads a source saved with <see cref="ToJson"/>; null or empty text gives null.</summary>
        public static RtcInputSource FromJson(string json)
        {
            return string.IsNullOrEmpty(json) ? null : JsonConvert.DeserializeObject<RtcInputSource>(json);
        }

        /// <summary>Compact JSON; the same source always gives the same text.</summary>
        public string ToJson() => JsonSerializerHelperRtcInputSource.Serialize(this);

        public bool Equals(RtcInputSource other) => other != null && Id == other.Id && Name == other.Name;

        public override bool Equals(object obj) => Equals(obj as RtcInputSource);

        public override int GetHashCode() => HashCode.Combine(Id, Name);

        public override string ToString() => $"{Name} ({Id ?? "default"})";
    }
}
