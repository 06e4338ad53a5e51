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
        public const string FormatName = Exchange.HoloFormat.FormatName;
        public const int CurrentVersion = Exchange.HoloFormat.CurrentVersion;

        public string Format = FormatName;
        public int Version = CurrentVersion;
        public List<HoloNode> Roots = new List<HoloNode>();
    }
}
