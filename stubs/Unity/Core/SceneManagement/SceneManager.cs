// Stand-in for UnityEngine.SceneManagement.SceneManager (Unity engine): scene loads are handed to the
// host (UnityHost.Player.SceneLoader) at the start of the next frame; a single load first destroys
// every object not kept by DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        sealed class PendingLoad
        {
            public int BuildIndex;
            public string Name;
            public LoadSceneMode Mode;
            public SceneLoadOperation Operation;
        }

        sealed class SceneLoadOperation : AsyncOperation
        {
            internal void Done() { Complete(); }
        }

        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();

        /// <summary>
        /// Only the build-index overloads are declared, while Unity's LoadScene and LoadSceneAsync
        /// also take a scene name or path.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Queue(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return Queue(NameOf(sceneBuildIndex), LoadSceneMode.Single); }

        static string NameOf(int buildIndex)
        {
            return buildIndex >= 0 && buildIndex < Player.BuildScenes.Length ? Player.BuildScenes[buildIndex] : null;
        }

        static AsyncOperation Queue(string sceneName, LoadSceneMode mode)
        {
            int index = Array.FindIndex(Player.BuildScenes, n => string.Equals(n, sceneName, StringComparison.OrdinalIgnoreCase)
                || n.EndsWith("/" + sceneName, StringComparison.OrdinalIgnoreCase));
            if (sceneName == null || index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            PendingLoad load = new PendingLoad { BuildIndex = index, Name = Player.BuildScenes[index], Mode = mode, Operation = new SceneLoadOperation() };
            s_Pending.Add(load);
            return load.Operation;
        }

        /// <summary>Runs queued loads: unload (single mode), then the host builds the scene.</summary>
        internal static void ProcessPendingLoads()
        {
            while (s_Pending.Count > 0)
            {
                PendingLoad load = s_Pending[0];
                if (!load.Operation.allowSceneActivation) return;
                s_Pending.RemoveAt(0);
                if (load.Mode == LoadSceneMode.Single)
                {
                    Engine.DestroyAll(go => !go.m_DontDestroyOnLoad && !go.m_IsPrefabAsset);
                    Engine.ProcessDestroyQueue();
                }
                try
                {
                    Player.SceneLoader?.Invoke(load.BuildIndex, load.Name);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                load.Operation.Done();
            }
        }

        internal static void ResetState()
        {
            s_Pending.Clear();
        }
    }
}
