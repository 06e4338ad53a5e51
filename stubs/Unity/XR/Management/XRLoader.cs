// Stand-in for UnityEngine.XR.Management.XRLoader: the base of an XR plug-in's loader.
namespace UnityEngine.XR.Management
{
    /// <summary>Brings up and down one XR plug-in's subsystems.</summary>
    public abstract class XRLoader : ScriptableObject
    {
        public virtual bool Initialize()
        {
            return false;
        }

        public virtual bool Start()
        {
            return false;
        }

        public virtual bool Stop()
        {
            return false;
        }

        public virtual bool Deinitialize()
        {
            return false;
        }
    }
}
