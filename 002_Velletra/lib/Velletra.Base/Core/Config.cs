using System;
using System.Collections.Generic;
using System.IO;
using Velletra.Base.Settings;

namespace Velletra.Base.Core
{
    /// <summary>
    /// An INI style configuration: "[Section]" lines, "key = value" lines, ';' or '#' comments.
    /// Section and key names are case-insensitive. Each value is a setting, so a missing key reads
    /// as null and can still be bound and set later.
    /// </summary>
    public class Config
    {
        readonly Dictionary<string, Setting<string>> values = new Dictionary<string, Setting<string>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>An empty configuration.</summary>
        public Config()
        {
        }

        /// <summary>Loads the file at <paramref name="path"/>; a missing file gives an empty configuration.</summary>
        public Config(string path)
        {
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
                Load(File.ReadAllLines(path));
        }

        public void Load(IEnumerable<string> lines)
        {
            var section = "";
            foreach (var raw in lines)
            {
                var line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                    continue;
                }
                var eq = line.IndexOf('=');
                if (eq <= 0)
                    continue;
                var key = line.Substring(0, eq).Trim();
                var value = line.Substring(eq + 1).Trim();
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                    value = value.Substring(1, value.Length - 2);
                Get(section, key).Value = value;
            }
        }

        /// <summary>The value of <paramref name="key"/> in <paramref name="section"/> (null when not configured).</summary>
        public ISetting<string> Get(string section, string key)
        {
            var id = (section ?? "") + "\n" + key;
            lock (values)
            {
                if (!values.TryGetValue(id, out var s))
                    values[id] = s = new Setting<string>(null);
                return s;
            }
        }
    }
}
