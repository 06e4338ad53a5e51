// Stand-in for UnityEngine.Animations.Rigging.RigBuilder (Animation Rigging): the stack of rig layers of an
// animated hierarchy. Build checks the layers; no constraint is evaluated.
using System.Collections.Generic;

namespace UnityEngine.Animations.Rigging
{
    /// <summary>Builds the rig layers of the Animator on the same object.</summary>
    [RequireComponent(typeof(Animator))]
    public class RigBuilder : MonoBehaviour
    {
        [SerializeField]
        private List<RigLayer> m_RigLayers = new List<RigLayer>();

        public List<RigLayer> layers
        {
            get { return m_RigLayers; }
            set { m_RigLayers = value; }
        }

        /// <summary>True once built: every layer has a rig and an Animator drives this hierarchy.</summary>
        public bool isBuilt { get; private set; }

        /// <summary>Builds the rig; fails when there is no Animator or a layer has no rig.</summary>
        public bool Build()
        {
            isBuilt = false;
            if (GetComponent<Animator>() == null)
            {
                return false;
            }
            foreach (RigLayer layer in m_RigLayers)
            {
                if (layer == null || layer.rig == null)
                {
                    return false;
                }
            }
            isBuilt = true;
            return true;
        }
    }
}
