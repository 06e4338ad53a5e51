// Stand-in for UnityEngine.Animations.Rigging.RigLayer (Animation Rigging): one rig in a RigBuilder's stack.
using System;

namespace UnityEngine.Animations.Rigging
{
    /// <summary>A rig and whether it is evaluated.</summary>
    [Serializable]
    public class RigLayer
    {
        public RigLayer(Rig rig, bool active = true)
        {
            this.rig = rig;
            this.active = active;
        }

        public Rig rig { get; private set; }

        public bool active { get; set; }
    }
}
