using System.Collections.Generic;
using Newtonsoft.Json;

namespace Velletra.Holo
{
    /// <summary>
    /// One node of the document tree: a component and the components below it.
    /// </summary>
    public class HoloNode
    {
        public IHoloStreamComponent Component;
        public List<HoloNode> Children = new List<HoloNode>();

        /// <summary>The node above this one; null for a root.</summary>
        [JsonIgnore]
        public HoloNode Parent;

        public HoloNode()
        {
        }

        public HoloNode(IHoloStreamComponent component, HoloNode parent)
        {
            Component = component;
            Parent = parent;
        }
    }
}
