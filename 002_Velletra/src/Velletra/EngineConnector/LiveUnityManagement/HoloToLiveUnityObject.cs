/*
 * Wraps each Unity asset of a loaded holo model in a property-bound manager and stores it on the
 * model's accessor, keyed by the component id string. LoadToLiveOb finds the accessor, makes sure
 * it has a holo root and disposes the earlier managers. It then walks the accessor's id-to-object
 * list and picks the bindings by object type. Dispose empties that same shared list, so calling
 * LoadToLiveOb again replaces the managers instead of adding to them.
 */
using System;
using System.Linq;
using UnityEngine;
using Velletra.Base.Collections;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector.Objects;
using Velletra.EngineConnector.PropRenderers;
using Velletra.EngineConnector.UnityServices;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Velletra.EngineConnector.LiveUnityManagement
{
    /// <summary>
    /// Makes a model built from a .holo live in the room: each material, texture, cube map, video
    /// and mesh the model's <see cref="HoloComponentAccessor"/> lists gets a property manager
    /// keyed by its component id (set up later on the object's container under that id). A
    /// material is named as its holo material is, and its texture links point at the nodes of the
    /// textures that material gives it; a texture is named as its holo texture is.
    /// </summary>
    public class HoloToLiveUnityObject : IDisposable
    {
        readonly HoloRoot holo;
        readonly GameObject root;
        readonly PropertySetManager container;
        readonly ThumbnailRenderer thumbnails;
        /// <summary>
        /// Maps a property id and a policy name to a handle; it is only passed on to material
        /// bindings.
        /// </summary>
        readonly Func<PropertyId, string, IEvaluatedPolicyHandle> policy;
        /// <summary>
        /// Stays null until LoadToLiveOb finds one; until then Dispose does nothing.
        /// </summary>
        HoloComponentAccessor accessor;

        public HoloToLiveUnityObject(HoloRoot holo, GameObject root, PropertySetManager container, ThumbnailRenderer thumbnails,
            Func<PropertyId, string, IEvaluatedPolicyHandle> policy)
        {
            this.holo = holo;
            this.root = root;
            this.container = container;
            this.thumbnails = thumbnails;
            this.policy = policy;
        }

        /// <summary>Creates the property managers; returns how many were made.</summary>
        public int LoadToLiveOb()
        {
            // Also searches inactive children, so a model loaded while hidden is still found.
            accessor = root.GetComponentInChildren<HoloComponentAccessor>(true);
            // With no accessor nothing is created or disposed, and the count is 0.
            if (accessor == null)
                return 0;
            // Keeps a holo root already on the accessor and falls back to this one only when there
            // is none.
            accessor.TmpHoloRoot = accessor.TmpHoloRoot ?? holo;
            // Must come after the lookup, because Dispose acts on the accessor found here.
            Dispose();
            foreach (var e in accessor.IdComponents.Components)
            {
                IPropertyBoundManager m = null;
                switch (e.Object)
                {
                    case Material mat:
                        // e.Id is the decimal component id. The holo component with that id is
                        // taken to be this material's holo material.
                        var gma = (GenericMaterialAssetHoloStreamComponent)accessor.TmpHoloRoot.Find(new HoloComponentIdentifier(int.Parse(e.Id))).Component;
                        // Each shader key's texture component id is pushed onto the container's
                        // id. For example, texture 12 becomes the container id plus a "12"
                        // segment, which MaterialPropsToHolo later pops back apart.
                        var ownTextures = gma.Textures.ToDictionary(t => t.Key, t => container.AbsoluteId.Push(t.Value.ToString()));
                        // The same implementation is shared by the bindings and the thumbnail
                        // wrapper, so the preview shows the material being edited.
                        var impl = new UnityMaterialImplementation(mat, null);
                        impl.SetAssetFetchLogic(container);
                        // Three layers: the property bindings, wrapped to add the name, wrapped
                        // again to add the preview and asset. Setup and Dispose pass through each
                        // layer.
                        m = new MaterialBindingsWithThumbnail(new BindingsWithName(new MaterialPropertyBindings(impl, null, policy, ownTextures), gma.Name), impl, thumbnails, mat);
                        break;
                    // Cubemap is matched before Texture because a Cubemap is also a Texture; with
                    // the cases swapped, cube maps would get plain texture bindings.
                    case Cubemap cube:
                        m = new CubeTexturePropertyBindings(new UnityCubeTextureImplementation(cube));
                        break;
                    case Texture tex:
                        // The node name comes from the holo texture component with the same id.
                        var holoTex = (TextureAssetHoloStreamComponent)accessor.TmpHoloRoot.Find(new HoloComponentIdentifier(int.Parse(e.Id))).Component;
                        m = new BindingsWithName(new TexturePropertyBindings(new UnityTextureImplementation(tex)), holoTex.Name);
                        break;
                    case UnityEngine.Video.VideoPlayer video:
                        m = new VideoTexturePropertyBindings(new UnityVideoTextureImplementation(video));
                        break;
                    case Mesh mesh:
                        m = new GeometryPropertyBindings(new UnityGeometryImplementation(mesh));
                        break;
                }
                // Objects of other types get no manager and are not counted.
                if (m != null)
                    accessor.propManagers.Add(new Pair<string, IPropertyBoundManager>(e.Id, m));
            }
            return accessor.propManagers.Count;
        }

        public void Dispose()
        {
            if (accessor == null)
                return;
            // Each manager is disposed and the list is cleared, so a second Dispose call finds
            // nothing left to release.
            foreach (var p in accessor.propManagers)
                p.B.Dispose();
            accessor.propManagers.Clear();
        }

        /// <summary>Bindings that also give their node its name.</summary>
        class BindingsWithName : IPropertyBoundManager
        {
            readonly IPropertyBoundManager bindings;
            readonly string name;
            /// <summary>
            /// The handle of the name definition; it is released and replaced on each Setup, so
            /// repeated setups leave one name definition.
            /// </summary>
            IDisposable nameDefinition;

            public BindingsWithName(IPropertyBoundManager bindings, string name)
            {
                this.bindings = bindings;
                this.name = name;
            }

            public void Setup(PropertySetManager container)
            {
                // The inner bindings are set up first and the name is added after them.
                bindings.Setup(container);
                nameDefinition?.Dispose();
                nameDefinition = container.DefineStringProperty("name", name, PropertyDefs.Objects_Name_Meta);
            }

            public void Dispose()
            {
                nameDefinition?.Dispose();
                nameDefinition = null;
                // The name is removed before the inner bindings, the reverse of the Setup order.
                bindings.Dispose();
            }
        }

        /// <summary>Material bindings that also give the material node its preview and its material asset.</summary>
        class MaterialBindingsWithThumbnail : IPropertyBoundManager
        {
            readonly IPropertyBoundManager bindings;
            readonly UnityMaterialImplementation impl;
            readonly ThumbnailRenderer thumbnails;
            readonly Material material;
            /// <summary>
            /// Handles of the two added contexts, replaced on each Setup and released on Dispose.
            /// </summary>
            IDisposable thumb, asset;

            public MaterialBindingsWithThumbnail(IPropertyBoundManager bindings, UnityMaterialImplementation impl, ThumbnailRenderer thumbnails, Material material)
            {
                this.bindings = bindings;
                this.impl = impl;
                this.thumbnails = thumbnails;
                this.material = material;
            }

            public void Setup(PropertySetManager container)
            {
                bindings.Setup(container);
                thumb?.Dispose();
                asset?.Dispose();
                thumb = container.AddContext(new MaterialThumbnailContext(impl, thumbnails));
                // Exposes the Material itself to the container through a fixed setting.
                asset = container.AddContext(new LiveAssetContext<Material>(new Velletra.Base.Settings.Setting<Material>(material)));
            }

            public void Dispose()
            {
                thumb?.Dispose();
                asset?.Dispose();
                thumb = asset = null;
                bindings.Dispose();
            }
        }
    }
}
