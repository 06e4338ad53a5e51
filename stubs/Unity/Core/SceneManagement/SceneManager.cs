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
        internal sealed class SceneInfo
        {
            public int Handle;
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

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

        const int DontDestroyOnLoadHandle = -1;
        static readonly List<SceneInfo> s_Scenes = new List<SceneInfo>();
        static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();
        static int s_NextHandle = 1;
        static SceneInfo s_Active;
        static SceneInfo s_Loading;

        static SceneInfo ActiveInfo
        {
            get
            {
                if (s_Active == null)
                {
                    string first = Player.BuildScenes.Length > 0 ? Player.BuildScenes[0] : "Main";
                    s_Active = new SceneInfo { Handle = s_NextHandle++, Name = first, BuildIndex = 0, Loaded = true };
                    s_Scenes.Add(s_Active);
                }
                return s_Active;
            }
        }

        /// <summary>The scene a root object belongs to: its own, or the active one.</summary>
        internal static Scene SceneOf(GameObject go)
        {
            GameObject root = go.transform.root.gameObject;
            if (root.m_DontDestroyOnLoad) return new Scene(DontDestroyOnLoadHandle);
            return new Scene(root.m_SceneHandle != 0 ? root.m_SceneHandle : ActiveInfo.Handle);
        }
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

        /// <summary>Runs queued loads: unload (single mode), the host builds the scene, then sceneLoaded.</summary>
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
                    foreach (SceneInfo old in s_Scenes.ToArray())
                    {
                        old.Loaded = false;
                        s_Scenes.Remove(old);
                    }
                }
                SceneInfo info = new SceneInfo { Handle = s_NextHandle++, Name = load.Name, BuildIndex = load.BuildIndex, Loaded = true };
                s_Scenes.Add(info);
                if (load.Mode == LoadSceneMode.Single) s_Active = info;
                s_Loading = info;
                try
                {
                    Player.SceneLoader?.Invoke(load.BuildIndex, load.Name);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
                finally
                {
                    s_Loading = null;
                }
                Time.MarkLevelLoaded();
                load.Operation.Done();
            }
        }

        /// <summary>The scene objects created now belong to (the one being loaded, else none = active).</summary>
        internal static int LoadingHandle { get { return s_Loading != null ? s_Loading.Handle : 0; } }

        internal static void ResetState()
        {
            s_Scenes.Clear();
            s_Pending.Clear();
            s_Active = null;
            s_Loading = null;
        }
    }
}
