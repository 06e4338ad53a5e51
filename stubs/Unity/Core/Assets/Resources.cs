// Stand-in for UnityEngine.Resources (Unity engine): assets loaded by path from the registry the host
// and the prefab loader fill (UnityHost.AssetRegistry).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return UnityHost.AssetRegistry.Find(path, systemTypeInstance);
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in UnityHost.AssetRegistry.FindAll(path, typeof(T)))
            {
                list.Add((T)o);
            }
            return list.ToArray();
        }

        /// <summary>Registered assets stay (they are the program's resources); the collector runs for the rest.</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            GC.Collect();
            return new ResourceRequest(null);
        }
    }

    /// <summary>Stand-in for UnityEngine.ResourceRequest: an asset load that is complete at once.</summary>
    public class ResourceRequest : AsyncOperation
    {
        readonly Object m_Asset;

        internal ResourceRequest(Object asset)
        {
            m_Asset = asset;
            Complete();
        }
    }
}
