using System.Collections.Generic;
using Newtonsoft.Json;
using Velletra.Base.Math;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>What the server read from a .holo model: its flags and its bounds.</summary>
    public class NotifyHoloMetadata
    {
        private class Wire
        {
            public Dictionary<string, string> metadata;
            public float[] bounds;
        }

        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
        public AxisAlignedBoundingBox Bounds { get; set; }

        /// <summary>From the JSON {"metadata":{...},"bounds":[minX,minY,minZ,maxX,maxY,maxZ]}; null for none.</summary>
        public static NotifyHoloMetadata Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            var w = JsonConvert.DeserializeObject<Wire>(json);
            var b = w?.bounds;
            return new NotifyHoloMetadata
            {
                Metadata = w?.metadata ?? new Dictionary<string, string>(),
                Bounds = b != null && b.Length == 6 ? new AxisAlignedBoundingBox(new Float3(b[0], b[1], b[2]), new Float3(b[3], b[4], b[5])) : default,
            };
        }
    }

    /// <summary>The module a script object provides.</summary>
    public class NotifyScriptMetadata
    {
        public string ModuleName { get; set; }
        public string ModuleVersion { get; set; }
    }
}
