using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Comm.Comm.RestApi;

namespace Velletra.Comm.Comm.NotifyApi
{
    /// <summary>What the server read from a .holo model: its flags and its bounds.</summary>
    public class NotifyHoloMetadata
    {
        public Dictionary<string, string> Metadata { get; set; } = new Dictionary<string, string>();
        public AxisAlignedBoundingBox Bounds { get; set; }

        /// <summary>Null for none.</summary>
        public static NotifyHoloMetadata From(UploadObjectHoloMetadata m) =>
            m == null ? null : new NotifyHoloMetadata { Metadata = m.metadata ?? new Dictionary<string, string>(), Bounds = m.AsAABB() };
    }

    /// <summary>The module a script object provides.</summary>
    public class NotifyScriptMetadata
    {
        public string ModuleName { get; set; }
        public string ModuleVersion { get; set; }
    }
}
