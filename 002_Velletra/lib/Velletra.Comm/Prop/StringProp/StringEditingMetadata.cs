using System.Collections.Generic;

namespace Velletra.Comm.Prop.StringProp
{
    /// <summary>Editor hints of a text property.</summary>
    public class StringEditingMetadata
    {
        /// <summary>When not empty the value is one of these and the editor shows a drop-down.</summary>
        public List<StringEnumerationOption> EnumerationOptions { get; set; } = new List<StringEnumerationOption>();

        /// <summary>The text is a HoloScript module: it is compiled before it is committed.</summary>
        public bool IsScript { get; set; }
    }
}
