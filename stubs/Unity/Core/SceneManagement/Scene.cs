// Stand-in for UnityEngine.SceneManagement.Scene (Unity engine): a handle to a loaded scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public int handle { get { return m_Handle; } }

        public bool IsValid() { return m_Handle != 0 && SceneManager.Info(m_Handle) != null; }

        public string name { get { return SceneManager.Info(m_Handle)?.Name; } }

        public int buildIndex { get { return SceneManager.Info(m_Handle)?.BuildIndex ?? -1; } }

        public bool isLoaded { get { return SceneManager.Info(m_Handle)?.Loaded ?? false; } }

        public string path { get { return name != null ? "Assets/Scenes/" + name + ".unity" : null; } }

        public int rootCount { get { return GetRootGameObjects().Length; } }

        public GameObject[] GetRootGameObjects()
        {
            List<GameObject> roots = new List<GameObject>();
            foreach (GameObject go in UnityHost.Engine.AllGameObjects)
            {
                if (!go.m_Destroyed && !go.m_IsPrefabAsset && go.transform.m_Parent == null && SceneManager.SceneOf(go).m_Handle == m_Handle)
                {
                    roots.Add(go);
                }
            }
            return roots.ToArray();
        }

        public static bool operator ==(Scene lhs, Scene rhs) { return lhs.m_Handle == rhs.m_Handle; }
        public static bool operator !=(Scene lhs, Scene rhs) { return lhs.m_Handle != rhs.m_Handle; }
        public override bool Equals(object other) { return other is Scene s && s.m_Handle == m_Handle; }
        public override int GetHashCode() { return m_Handle; }
    }
}
