using System;
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;
using Newtonsoft.Json.Linq;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>A recording of a user's co-presence over time, with how the avatar looked, for playback.</summary>
    public class CoPresenceRecord
    {
        public class Entry
        {
            public DateTime timeStamp;
            public CoPresence data;
        }

        public List<Entry> Entries { get; } = new List<Entry>();
        public UserProfileInfo AppearanceInfo { get; set; }

        public void AppendEntry(CoPresenceLive cp)
        {
            if (cp != null)
                Entries.Add(new Entry { timeStamp = DateTime.UtcNow, data = cp.ToPb() });
        }
    }

    /// <summary>Keeps a <see cref="CoPresenceRecord"/> as JSON, the protobuf parts in their JSON form.</summary>
    public static class CoPresenceRecordSerializer
    {
        public static void SaveToFile(CoPresenceRecord record, string path)
        {
            var entries = new JArray();
            foreach (var e in record.Entries)
                entries.Add(new JObject { ["timeStamp"] = e.timeStamp.ToString("o"), ["data"] = JObject.Parse(JsonFormatter.Default.Format(e.data)) });
            var root = new JObject
            {
                ["appearance"] = record.AppearanceInfo == null ? null : JObject.Parse(JsonFormatter.Default.Format(record.AppearanceInfo)),
                ["entries"] = entries,
            };
            File.WriteAllText(path, root.ToString());
        }

        /// <summary>Null when the file does not exist.</summary>
        public static CoPresenceRecord LoadFromFile(string path)
        {
            if (!File.Exists(path))
                return null;
            var root = JObject.Parse(File.ReadAllText(path));
            var record = new CoPresenceRecord();
            if (root["appearance"] is JObject a)
                record.AppearanceInfo = JsonParser.Default.Parse<UserProfileInfo>(a.ToString());
            foreach (var e in root["entries"] as JArray ?? new JArray())
                record.Entries.Add(new CoPresenceRecord.Entry
                {
                    timeStamp = DateTime.Parse(e["timeStamp"].ToString(), null, System.Globalization.DateTimeStyles.RoundtripKind),
                    data = JsonParser.Default.Parse<CoPresence>(e["data"].ToString()),
                });
            return record;
        }
    }
}
