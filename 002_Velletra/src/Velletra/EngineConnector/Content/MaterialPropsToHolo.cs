using System.Threading.Tasks;
using Velletra.Comm.Prop;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;

namespace Velletra.EngineConnector
{
    /// <summary>
    /// Writes a material's live property values into a holo material component: its shader, and
    /// for every property its shader description names, the value under the shader key.
    /// </summary>
    public class MaterialPropsToHolo
    {
        public Task<GenericMaterialAssetHoloStreamComponent> ToHoloComponent(HoloRoot holo, HoloNode parent, PropertySetManager container, string name)
        {
            var gma = holo.CreateNewComponent<GenericMaterialAssetHoloStreamComponent>(parent);
            gma.Name = name;
            gma.ShaderName = container.GetStringProperty("shader").Current.Value?.Value;
            if (gma.ShaderName == null || !ShaderDescriptions.Instance.TryGetShaderDescription(gma.ShaderName, out var desc))
                return Task.FromResult(gma);

            foreach (var p in desc.ColorPropAndShaderKeys)
                gma.Colors[p.ShaderKey] = container.GetColorProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
            foreach (var p in desc.VectorPropAndShaderKeys)
                gma.Vectors[p.ShaderKey] = container.GetVectorProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
            foreach (var p in desc.UvPropAndShaderKeys)
                gma.Vectors[p.ShaderKey] = container.GetVectorProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
            foreach (var p in desc.ScalarPropAndShaderKeys)
                gma.Scalars[p.ShaderKey] = (float)(container.GetScalarProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue);
            foreach (var p in desc.BooleanPropAndShaderKeys)
                gma.Scalars[p.ShaderKey] = (container.GetBooleanProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue) ? 1f : 0f;
            foreach (var p in desc.KeywordPropAndShaderKeys)
            {
                if (container.GetBooleanProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue)
                    gma.Keywords.Add(p.ShaderKey);
            }
            foreach (var p in desc.TexturePropAndShaderKeys)
            {
                var link = container.GetLinkProperty(p.PropName).Current.Value is { Error: null } v ? v.Value : p.DefaultValue;
                if (link != null && !link.IsEmpty)
                    gma.TextureLinks[p.ShaderKey] = link.ToString();
            }
            return Task.FromResult(gma);
        }
    }
}
