// Part of the Unity engine stand-in: the asset registry behind Resources.Load. The prefab loader
// registers what the program loads by path.
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;

namespace UnityHost
{
    public static class AssetRegistry
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Func<Object>> s_Factories = new Dictionary<string, Func<Object>>(StringComparer.OrdinalIgnoreCase);

        static string Normalize(string path)
        {
            path = (path ?? string.Empty).Replace('\\', '/').Trim('/');
            while (path.Contains("//")) path = path.Replace("//", "/");
            return path;
        }

        /// <summary>Registers an asset made on first load.</summary>
        public static void Register(string path, Func<Object> factory)
        {
            path = Normalize(path);
            s_Loaded.Remove(path);
            s_Factories[path] = factory;
        }

        internal static Object Find(string path, Type type)
        {
            path = Normalize(path);
            if (!s_Loaded.TryGetValue(path, out Object asset) && s_Factories.TryGetValue(path, out Func<Object> factory))
            {
                asset = factory();
                s_Loaded[path] = asset;
            }
            if (asset == null || !type.IsInstanceOfType(asset)) return null;
            return asset;
        }

        internal static IEnumerable<Object> FindAll(string folder, Type type)
        {
            string prefix = Normalize(folder);
            if (prefix.Length > 0) prefix += "/";
            List<string> paths = new List<string>(s_Loaded.Keys);
            paths.AddRange(s_Factories.Keys);
            foreach (string p in new HashSet<string>(paths, StringComparer.OrdinalIgnoreCase))
            {
                if (!p.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) continue;
                Object asset = Find(p, type);
                if (asset != null) yield return asset;
            }
        }
    }
}
