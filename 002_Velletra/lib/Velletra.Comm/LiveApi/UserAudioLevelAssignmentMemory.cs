using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Velletra.Base.Settings;

namespace Velletra.Comm.Comm.LiveApi
{
    /// <summary>
    /// The volume and local mute this user chose for each other user (per context and device),
    /// remembered between sessions. Serialised as JSON.
    /// </summary>
    public class UserAudioLevelAssignmentMemory
    {
        /// <summary>One remembered choice.</summary>
        public class LevelMemory
        {
            [JsonConstructor]
            public LevelMemory(float volume, bool muted)
            {
                Volume = volume;
                Muted = muted;
            }

            public float Volume { get; }
            public bool Muted { get; }

            /// <summary>Full volume, not muted.</summary>
            public static LevelMemory Default() => new LevelMemory(1f, false);
        }

        [JsonProperty]
        private Dictionary<string, LevelMemory> levels = new Dictionary<string, LevelMemory>();
        [JsonIgnore]
        private readonly Dictionary<string, Setting<LevelMemory>> live = new Dictionary<string, Setting<LevelMemory>>();
        [JsonIgnore]
        private readonly List<Action> changeHandlers = new List<Action>();

        private static string Key(string userId, string context, string deviceId) => $"{userId}|{context}|{deviceId}";

        /// <summary>The remembered level for the user, as a setting: changing it is remembered.</summary>
        public ISetting<LevelMemory> GetVolumeSettingForUser(string userId, string context, string deviceId)
        {
            var key = Key(userId, context, deviceId);
            if (live.TryGetValue(key, out var s))
                return s;
            s = new Setting<LevelMemory>(levels.TryGetValue(key, out var l) ? l : LevelMemory.Default());
            s.ChangedEvent += (n, o) =>
            {
                levels[key] = n ?? LevelMemory.Default();
                changeHandlers.ForEach(h => h());
            };
            live[key] = s;
            return s;
        }

        /// <summary>Calls <paramref name="handler"/> whenever any remembered level changes.</summary>
        public void OnAnyChange(Action handler)
        {
            if (handler != null)
                changeHandlers.Add(handler);
        }
    }
}
