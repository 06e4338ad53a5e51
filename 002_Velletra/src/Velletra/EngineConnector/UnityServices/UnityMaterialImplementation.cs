using System;
using System.Collections.Generic;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.LinkProp;

namespace Velletra.EngineConnector.UnityServices
{
    /// <summary>
    /// A Unity material driven by properties: sets shader values by key and resolves linked
    /// texture content to the textures it supplies.
    /// </summary>
    public class UnityMaterialImplementation : IDisposable
    {
        public Material Material { get; private set; }

        /// <summary>The shader description; null looks it up by the material's shader name.</summary>
        public IShaderDescription Description { get; }

        PropertySetManager linkRoot;
        readonly Dictionary<string, IDisposable> textureRequests = new Dictionary<string, IDisposable>();

        public UnityMaterialImplementation(Material material, IShaderDescription description)
        {
            Material = material;
            Description = description ?? (material?.shader != null && ShaderDescriptions.Instance.TryGetShaderDescription(material.shader.name, out var d) ? d : null);
        }

        /// <summary>Texture links are resolved among the containers of <paramref name="container"/>'s room.</summary>
        public void SetAssetFetchLogic(PropertySetManager container)
        {
            linkRoot = container?.Root;
        }

        public void SetColor(string key, Color4F c) => Material?.SetColor(key, c.ToColor());

        public void SetVector(string key, Float4 v) => Material?.SetVector(key, v.ToVec4());

        public void SetFloat(string key, float f) => Material?.SetFloat(key, f);

        public void SetKeyword(string key, bool on)
        {
            if (Material == null)
                return;
            if (on)
                Material.EnableKeyword(key);
            else
                Material.DisableKeyword(key);
        }

        /// <summary>
        /// Shows the texture supplied by the linked content node, once the node supplies one (a model
        /// may load after a material linking to its texture); none for an empty link.
        /// </summary>
        public void SetTextureLink(string key, PropertyId link)
        {
            if (textureRequests.TryGetValue(key, out var old))
            {
                old.Dispose();
                textureRequests.Remove(key);
            }
            Material?.SetTexture(key, null);
            textureRequests[key] = new LinkTargetAssetManager<Texture>(link, linkRoot, false, t => Material?.SetTexture(key, t), _ => { });
        }

        public void Dispose()
        {
            foreach (var r in textureRequests.Values)
                r.Dispose();
            textureRequests.Clear();
        }
    }
}
