using System.Collections.Generic;
using Velletra.Base.Math;

namespace Velletra.Holo.HoloComponents
{
    /// <summary>
    /// A grouping node with a local transform.
    /// </summary>
    public class TransformNodeHoloStreamComponent : HoloStreamComponent
    {
        public string Name;
        public bool DefaultActive = true;
        public Matrix34 Transform = Matrix34.Identity;
        public List<string> Tags = new List<string>();
    }
}
