// Stand-in for UnityEngine.Animations.Rigging.Rig (Animation Rigging): a group of constraints.
using UnityEngine;

namespace UnityEngine.Animations.Rigging
{
    /// <summary>The root of a set of rig constraints.</summary>
    public class Rig : MonoBehaviour
    {
    }
}
