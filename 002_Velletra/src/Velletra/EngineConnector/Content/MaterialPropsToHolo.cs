/*
 * Snapshots a material node's live property values into a new holo material component under the
 * given node. The shader name picks a shader description; with no name or no known description,
 * the component is returned holding only its name and shader. For each entry in the description,
 * the live value is used unless it is missing or carries an error, in which case the entry's
 * default is used. Texture links are resolved through the session's created objects, and each
 * resolved texture is copied in as a new texture component that the material refers to by id.
 */
using System.Threading.Tasks;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Writes a material's live property values into a holo material component: its shader, and
    /// for every property its shader description names, the value under the shader key; each texture
    /// it links to goes into the file beside it, with its image.
    /// </summary>
    public class MaterialPropsToHolo
    {
        public async Task<GenericMaterialAssetHoloStreamComponent> ToHoloComponent(HoloRoot holo, HoloNode parent, PropertySetManager container, string name)
        {
            var gma = holo.CreateNewComponent<GenericMaterialAssetHoloStreamComponent>(parent);
            gma.Name = name;
            // Current.Value may be null, and then the shader name is null and the early return
            // below is taken.
            gma.ShaderName = container.GetStringProperty("shader").Current.Value?.Value;
            if (gma.ShaderName == null || !ShaderDescriptions.Instance.TryGetShaderDescription(gma.ShaderName, out var desc))
                return gma;

            foreach (var p in desc.ColorPropAndShaderKeys)
                gma.Colors[p.ShaderKey] = container.GetColorProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
            foreach (var p in desc.VectorPropAndShaderKeys)
                gma.Vectors[p.ShaderKey] = container.GetVectorProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
            // UV entries share the Vectors map with plain vectors, each under its own shader key.
            foreach (var p in desc.UvPropAndShaderKeys)
                gma.Vectors[p.ShaderKey] = container.GetVectorProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
            foreach (var p in desc.ScalarPropAndShaderKeys)
                gma.Scalars[p.ShaderKey] = (float)(container.GetScalarProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue);
            foreach (var p in desc.BooleanPropAndShaderKeys)
                gma.Scalars[p.ShaderKey] = (container.GetBooleanProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue) ? 1f : 0f;
            foreach (var p in desc.KeywordPropAndShaderKeys)
            {
                // Only enabled keywords are listed; a disabled keyword is simply absent from
                // Keywords.
                if (container.GetBooleanProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue)
                    gma.Keywords.Add(p.ShaderKey);
            }
            foreach (var p in desc.TexturePropAndShaderKeys)
            {
                var link = container.GetLinkProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
                // An unset or empty link adds no texture entry for this key.
                if (link == null || link.IsEmpty)
                    continue;
                // Resolves the link relative to this container into an absolute id, which is the
                // key into the session's created objects.
                var target = container.SearchForContainer(link).AbsoluteId;
                var objects = Singletons.SessionController().CreateObjectController.Objects;
                // First case: the target is itself a created object whose creation type is a
                // content id, so it is an image content.
                if (objects.TryGetValue(target, out var asset) && asset.CreationCommand?.Op?.ObjectType is ContentTypeId image)
                {
                    // An image content, linked as a space asset.
                    var ndo = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(image.ContentId);
                    var tex = holo.CreateNewComponent<TextureAssetHoloStreamComponent>(parent);
                    tex.Name = ndo.GetDisplayName().Value;
                    tex.Extension = ndo.GetFilenameExtension();
                    // Fetches the image into tex before its id is recorded, so the material never
                    // refers to a texture component that has no data.
                    await ServerContentSystem.Instance.TextureContentStore.FetchRawTextureData(new TextureRequest { contentId = image.ContentId }, null, tex);
                    gma.Textures[p.ShaderKey] = tex.ComponentId;
                }
                else if (objects.TryGetValue(target.Pop(), out var model) && int.TryParse(target.Segments[target.Segments.Count - 1], out var id)
                    && model.RootObject?.GetComponentInChildren<HoloComponentAccessor>(true)?.TmpHoloRoot?.Find(new HoloComponentIdentifier(id))?.Component is TextureAssetHoloStreamComponent own)
                {
                    // A texture of a model's own file.
                    var tex = holo.CreateNewComponent<TextureAssetHoloStreamComponent>(parent);
                    tex.Name = own.Name;
                    tex.Extension = own.Extension;
                    // The new component takes the source texture's name, extension, image data and
                    // sampling settings. The material refers to its new component id, not the
                    // source's.
                    tex.ImageData = own.ImageData;
                    tex.ImageFiltering = own.ImageFiltering;
                    tex.IsLinear = own.IsLinear;
                    gma.Textures[p.ShaderKey] = tex.ComponentId;
                }
            }
            return gma;
        }
    }
}
