using System;
using System.IO;
using System.Linq;
using Google.Protobuf;
using Newtonsoft.Json.Linq;
using Velletra.Comm.Comm.LiveTypes;

/// <summary>
/// Saves a <see cref="CoPresenceRecord"/> as JSON and reads it back. The protobuf messages are
/// written in protobuf's own JSON form.
/// </summary>
public static class CoPresenceRecordSerializer
{
    public static void SaveToFile(CoPresenceRecord record, string path)
    {
        var json = new JObject
        {
            ["appearanceInfo"] = record.AppearanceInfo == null ? null : JObject.Parse(JsonFormatter.Default.Format(record.AppearanceInfo)),
            ["entries"] = new JArray(record.Entries.Select(e => new JObject
            {
                ["timeStamp"] = e.timeStamp.ToUniversalTime().Ticks,
                ["data"] = JObject.Parse(JsonFormatter.Default.Format(e.data))
            }))
        };
        File.WriteAllText(path, json.ToString());
    }

    /// <summary>The record in the file, or null when there is no such file.</summary>
    public static CoPresenceRecord LoadFromFile(string path)
    {
        if (!File.Exists(path))
            return null;

        var json = JObject.Parse(File.ReadAllText(path));
        var record = new CoPresenceRecord();
        if (json["appearanceInfo"] is JObject appearance)
            record.AppearanceInfo = JsonParser.Default.Parse<UserProfileInfo>(appearance.ToString());
        foreach (var e in json["entries"] as JArray ?? new JArray())
        {
            record.Entries.Add(new CoPresenceRecord.Entry
            {
                timeStamp = new DateTime((long)e["timeStamp"], DateTimeKind.Utc),
                data = JsonParser.Default.Parse<CoPresence>(e["data"].ToString())
            });
        }
        return record;
    }
}
