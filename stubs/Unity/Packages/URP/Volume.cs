// Stand-in for UnityEngine.Rendering.Volume (SRP core): the component that applies a VolumeProfile.
namespace UnityEngine.Rendering
{
    /// <summary>Applies a profile globally or inside its colliders; nothing is post-processed here.</summary>
    public class Volume : MonoBehaviour
    {
        private VolumeProfile instanced;

        public bool isGlobal = true;

        /// <summary>The shared profile asset.</summary>
        public VolumeProfile sharedProfile;

        /// <summary>This volume's own copy of the shared profile, made on first access.</summary>
        public VolumeProfile profile
        {
            get
            {
                if (instanced == null && sharedProfile != null)
                {
                    instanced = ScriptableObject.CreateInstance<VolumeProfile>();
                    instanced.name = sharedProfile.name + " (Instance)";
                    foreach (VolumeComponent component in sharedProfile.components)
                    {
                        instanced.components.Add(Instantiate(component));
                    }
                }
                return instanced;
            }
            set
            {
                instanced = value;
            }
        }
    }
}
