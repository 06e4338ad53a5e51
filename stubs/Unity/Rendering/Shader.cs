// Stand-in for UnityEngine.Shader: shaders are names (nothing is compiled or drawn); property names map to ids.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A shader known by name. Find returns only the shaders this build includes.</summary>
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> Loaded = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> PropertyIds = new Dictionary<string, int>();

        private Shader(string shaderName)
        {
            name = shaderName;
        }

        /// <summary>The queue a material of this shader draws in unless it overrides it: 3000 for transparent shaders, else 2000.</summary>
        public int renderQueue
        {
            get { return name.Contains("Transparent") || name.Contains("Glass") || name.Contains("Particles") ? 3000 : 2000; }
        }

        /// <summary>The included shader of that name, or null.</summary>
        public static Shader Find(string name)
        {
            if (name == null)
            {
                return null;
            }
            Shader shader;
            if (Loaded.TryGetValue(name, out shader) && shader != null)
            {
                return shader;
            }
            if (System.Array.IndexOf(IncludedShaders.Names, name) < 0)
            {
                return null;
            }
            shader = new Shader(name);
            Loaded[name] = shader;
            return shader;
        }

        /// <summary>A stable id for a property name, the same for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            int id;
            if (!PropertyIds.TryGetValue(name, out id))
            {
                id = PropertyIds.Count + 1;
                PropertyIds[name] = id;
            }
            return id;
        }
    }
}
