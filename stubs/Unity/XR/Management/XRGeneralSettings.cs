// Stand-in for UnityEngine.XR.Management.XRGeneralSettings (com.unity.xr.management): the project's XR start-up
// settings. XR is not started automatically here; the app starts its chosen loader itself.
namespace UnityEngine.XR.Management
{
    /// <summary>The build's XR settings asset.</summary>
    public class XRGeneralSettings : ScriptableObject
    {
        private static XRGeneralSettings instance;

        /// <summary>The settings asset, created on first use with manual XR start-up and an empty manager.</summary>
        public static XRGeneralSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = CreateInstance<XRGeneralSettings>();
                    instance.name = "XRGeneralSettings";
                    instance.Manager = CreateInstance<XRManagerSettings>();
                }
                return instance;
            }
        }

        /// <summary>Whether the manager initializes its loaders when the player starts; off, so the app chooses.</summary>
        public bool InitManagerOnStart { get; set; }

        public XRManagerSettings Manager { get; set; }
    }
}
