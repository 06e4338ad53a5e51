using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.XR.Management;

namespace XRHandler
{
    /// <summary>
    /// The XR provider loaders the app can start, and which one is chosen: starts and stops the
    /// chosen loader through XR management's manager.
    /// </summary>
    [CreateAssetMenu(menuName = "Velletra/XR Plugin Provider Settings")]
    public class XRPluginProviderSettings : ScriptableObject
    {
        /// <summary>The loaders that can be chosen, by asset name.</summary>
        public List<XRLoader> loaders = new List<XRLoader>();

        /// <summary>Index into <see cref="loaders"/> of the chosen loader; -1 for none.</summary>
        public int selectedIndex = -1;

        private XRManagerSettings manager;

        public XRLoader SelectedLoader => selectedIndex >= 0 && selectedIndex < loaders.Count ? loaders[selectedIndex] : null;

        /// <summary>Takes the manager from the XR general settings.</summary>
        public void Initialize()
        {
            manager = XRGeneralSettings.Instance?.Manager;
        }

        /// <summary>Chooses the loader with the given asset name; a null or unknown name chooses none.</summary>
        public void SetIndexByName(string loaderName)
        {
            selectedIndex = loaderName == null ? -1 : loaders.FindIndex(l => l != null && l.name == loaderName);
        }

        /// <summary>
        /// Initializes and starts the chosen loader, then calls onStarted. With no loader chosen,
        /// nothing is started and onStarted is called; when the loader fails to initialize, onError
        /// gets the reason.
        /// </summary>
        public void StartXRManager(Action onStarted, Action<string> onError)
        {
            var loader = SelectedLoader;
            if (loader == null)
            {
                onStarted?.Invoke();
                return;
            }
            if (manager == null)
            {
                onError?.Invoke("XR management has no manager");
                return;
            }

            foreach (var l in manager.activeLoaders)
                manager.TryRemoveLoader(l);
            manager.TryAddLoader(loader);
            manager.InitializeLoaderSync();
            if (manager.activeLoader == null)
            {
                onError?.Invoke($"XR loader '{loader.name}' failed to initialize");
                return;
            }
            manager.StartSubsystems();
            onStarted?.Invoke();
        }

        /// <summary>As <see cref="StartXRManager"/>, reporting only success: onStarted runs once XR is up.</summary>
        public void StartXRSync(Action onStarted)
        {
            StartXRManager(onStarted, err => Debug.LogWarning($"XR start failed: {err}"));
        }

        /// <summary>Stops and deinitializes the running loader, if any.</summary>
        public void StopXR()
        {
            if (manager == null || manager.activeLoader == null)
                return;
            manager.StopSubsystems();
            manager.DeinitializeLoader();
        }
    }
}
