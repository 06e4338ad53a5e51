// Stand-in for UnityEngine.XR.Management.XRManagerSettings: tries its loaders in order and keeps the first that
// initializes. No XR plug-in ships with this player, so the list starts empty and nothing becomes active.
using System.Collections.Generic;

namespace UnityEngine.XR.Management
{
    /// <summary>Starts XR through the first loader that succeeds.</summary>
    public class XRManagerSettings : ScriptableObject
    {
        private readonly List<XRLoader> loaderList = new List<XRLoader>();

        public List<XRLoader> activeLoaders
        {
            get { return new List<XRLoader>(loaderList); }
        }

        public XRLoader activeLoader { get; private set; }

        public bool isInitializationComplete { get; private set; }

        public bool TryAddLoader(XRLoader loader)
        {
            if (loader == null || loaderList.Contains(loader) || activeLoader != null)
            {
                return false;
            }
            loaderList.Add(loader);
            return true;
        }

        public bool TryRemoveLoader(XRLoader loader)
        {
            return activeLoader != loader && loaderList.Remove(loader);
        }

        /// <summary>Initializes the loaders in order until one succeeds; activeLoader stays null when none does.</summary>
        public void InitializeLoaderSync()
        {
            activeLoader = null;
            foreach (XRLoader loader in loaderList)
            {
                if (loader != null && loader.Initialize())
                {
                    activeLoader = loader;
                    // The player's XR plug-in ends with the player.
                    Application.quitting += EndWithThePlayer;
                    break;
                }
            }
            isInitializationComplete = true;
        }

        public void StartSubsystems()
        {
            if (activeLoader != null)
            {
                activeLoader.Start();
            }
        }

        public void StopSubsystems()
        {
            if (activeLoader != null)
            {
                activeLoader.Stop();
            }
        }

        public void DeinitializeLoader()
        {
            Application.quitting -= EndWithThePlayer;
            if (activeLoader != null)
            {
                activeLoader.Stop();
                activeLoader.Deinitialize();
                activeLoader = null;
            }
            isInitializationComplete = false;
        }

        private void EndWithThePlayer()
        {
            DeinitializeLoader();
        }
    }
}
