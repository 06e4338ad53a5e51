/*
 * Setup first releases anything from an earlier Setup. It then defines the shader name, follows
 * the edit policy if there is one, and for each description entry defines a property whose default
 * is the material's current value, plus a binding that pushes changes into Renderer. Every handle
 * is kept in bindings. Dispose releases them in reverse order and disposes the renderer. Without a
 * description only the shader name and policy are set.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.EngineConnector.Objects;
using Velletra.EngineConnector.UnityServices;

namespace Velletra.EngineConnector.PropRenderers
{
    /// <summary>
    /// Defines a material's properties (those its shader description names, defaulting to the
    /// material's current values, and its texture links to the content nodes its own textures came
    /// from) in a container and applies every change to the material.
    /// </summary>
    public class MaterialPropertyBindings : IPropertyBoundManager
    {
        /// <summary>
        /// The policy name passed to the policy callback for this container's id.
        /// </summary>
        public const string EditPolicy = "space:properties:materials";

        public UnityMaterialImplementation Renderer { get; }

        readonly IShaderDescription description;
        readonly Func<PropertyId, string, IEvaluatedPolicyHandle> policy;
        /// <summary>
        /// Shader key to content node id. It is empty when the three-argument constructor is used.
        /// </summary>
        readonly IReadOnlyDictionary<string, PropertyId> ownTextureLinks;
        readonly List<IDisposable> bindings = new List<IDisposable>();
        /// <summary>
        /// Starts true and stays true when there is no policy or the policy gives no handle.
        /// </summary>
        readonly Setting<bool> canEdit = new Setting<bool>(true);

        public MaterialPropertyBindings(UnityMaterialImplementation renderer, IShaderDescription description,
            Func<PropertyId, string, IEvaluatedPolicyHandle> policy)
            : this(renderer, description, policy, new Dictionary<string, PropertyId>())
        {
        }

        /// <param name="ownTextureLinks">The content nodes of the material's own textures, by shader key: its texture links' defaults.</param>
        public MaterialPropertyBindings(UnityMaterialImplementation renderer, IShaderDescription description,
            Func<PropertyId, string, IEvaluatedPolicyHandle> policy, IReadOnlyDictionary<string, PropertyId> ownTextureLinks)
        {
            Renderer = renderer;
            // Falls back to the renderer's own description when none is given.
            this.description = description ?? renderer.Description;
            this.policy = policy;
            this.ownTextureLinks = ownTextureLinks;
        }

        /// <summary>Whether the user may edit the material (the content policy of its object).</summary>
        public IReadonlySetting<bool> CanEdit => canEdit;

        public void Setup(PropertySetManager container)
        {
            Dispose();
            var mat = Renderer.Material;
            // The shader name comes from the material, otherwise from the description key,
            // otherwise it is empty.
            bindings.Add(container.DefineStringProperty("shader", mat?.shader?.name ?? description?.Key ?? "", null));
            if (policy != null)
            {
                var handle = policy(container.AbsoluteId, EditPolicy);
                if (handle != null)
                {
                    bindings.Add(handle);
                    // The handle is added before its binding, so the reverse-order dispose drops
                    // the binding first.
                    bindings.Add(handle.LiveValue.Bind(v => canEdit.Value = v));
                }
            }
            if (description == null)
                return;

            foreach (var p in description.ColorPropAndShaderKeys)
            {
                var key = p.ShaderKey;
                // The default is the material's value when it has the key, otherwise the
                // description's default. Later edits are written back through SetColor.
                var def = mat != null && mat.HasProperty(key) ? mat.GetColor(key).ToColor4F() : p.DefaultValue;
                bindings.Add(container.DefineColorProperty(p.PropName, def, p.Metadata));
                bindings.Add(container.GetColorProperty(p.PropName).Bind(c => Renderer.SetColor(key, c)));
            }
            // Vectors and UVs go through the same define-and-bind path; a null UV list adds
            // nothing.
            foreach (var p in Concat(description.VectorPropAndShaderKeys, description.UvPropAndShaderKeys))
            {
                var key = p.ShaderKey;
                var def = mat != null && mat.HasProperty(key) ? mat.GetVector(key).ToFloat4() : p.DefaultValue;
                bindings.Add(container.DefineVectorProperty(p.PropName, def, p.Metadata));
                bindings.Add(container.GetVectorProperty(p.PropName).Bind(v => Renderer.SetVector(key, v)));
            }
            foreach (var p in description.ScalarPropAndShaderKeys)
            {
                var key = p.ShaderKey;
                var def = mat != null && mat.HasProperty(key) ? mat.GetFloat(key) : p.DefaultValue;
                bindings.Add(container.DefineScalarProperty(p.PropName, def, p.Metadata));
                bindings.Add(container.GetScalarProperty(p.PropName).Bind(v => Renderer.SetFloat(key, (float)v)));
            }
            foreach (var p in description.BooleanPropAndShaderKeys)
            {
                var key = p.ShaderKey;
                // Booleans live as floats in the material, and anything above 0.5 counts as true:
                // 1 is true, 0.3 is false. Writes send back 1 or 0.
                var def = mat != null && mat.HasProperty(key) ? mat.GetFloat(key) > 0.5f : p.DefaultValue;
                bindings.Add(container.DefineBooleanProperty(p.PropName, def, p.Metadata));
                bindings.Add(container.GetBooleanProperty(p.PropName).Bind(v => Renderer.SetFloat(key, v ? 1f : 0f)));
            }
            foreach (var p in description.KeywordPropAndShaderKeys)
            {
                var key = p.ShaderKey;
                // Keywords are not shader properties, so the default is read from the material
                // without a HasProperty check.
                var def = mat != null ? mat.IsKeywordEnabled(key) : p.DefaultValue;
                bindings.Add(container.DefineBooleanProperty(p.PropName, def, p.Metadata));
                bindings.Add(container.GetBooleanProperty(p.PropName).Bind(v => Renderer.SetKeyword(key, v)));
            }
            foreach (var p in description.TexturePropAndShaderKeys)
            {
                var key = p.ShaderKey;
                // The material's own texture node wins over the description default, and a null
                // default becomes PropertyId.Empty.
                var def = ownTextureLinks.TryGetValue(key, out var own) ? own : p.DefaultValue ?? PropertyId.Empty;
                bindings.Add(container.DefineLinkProperty(p.PropName, def, p.Metadata));
                bindings.Add(container.GetLinkProperty(p.PropName).Bind(link => Renderer.SetTextureLink(key, link)));
            }
        }

        static IEnumerable<VectorMatPropInfo> Concat(List<VectorMatPropInfo> a, List<VectorMatPropInfo> b)
        {
            foreach (var x in a)
                yield return x;
            // b may be null and then adds nothing; a must not be null.
            foreach (var x in b ?? new List<VectorMatPropInfo>())
                yield return x;
        }

        public void Dispose()
        {
            // Released in reverse, so each binding goes before the definitions and handles it was
            // added after.
            for (int i = bindings.Count - 1; i >= 0; i--)
                bindings[i].Dispose();
            bindings.Clear();
            Renderer.Dispose();
        }
    }
}
