using System.Collections.Generic;

namespace Velletra.Holo
{
    /// <summary>
    /// The top object of a .holo file: a UTF-8 JSON document
    /// <c>{"Format":"velletra.holo","Version":1,"Roots":[{"Component":{"$type":...},"Children":[...]}]}</c>.
    /// The first root is the <see cref="HoloComponents.RootMetadataHoloStreamComponent"/>.
    /// </summary>
    internal class HoloDocument
    {
        public const string FormatName = "velletra.holo";
        public const int CurrentVersion = 1;

        public string Format = FormatName;
        public int Version = CurrentVersion;
        public List<HoloNode> Roots = new List<HoloNode>();
    }
}
