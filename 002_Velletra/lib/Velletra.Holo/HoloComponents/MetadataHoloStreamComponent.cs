/*
 * Keeps metadata as an ordered list of pairs rather than a dictionary, so entry order is kept and
 * nothing stops a key from repeating.
 */
using System.Collections.Generic;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// Key/value metadata of a document or a node.
    /// </summary>
    public class MetadataHoloStreamComponent : HoloStreamComponent
    {
        public class MetadataEntry
        {
            public string Key;
            public string Value;

            /// <summary>
            /// Left empty so a deserializer can build an entry first and then set Key and Value.
            /// </summary>
            public MetadataEntry()
            {
            }

            public MetadataEntry(string key, string value)
            {
                Key = key;
                Value = value;
            }
        }

        public List<MetadataEntry> Metadata = new List<MetadataEntry>();
    }
}
