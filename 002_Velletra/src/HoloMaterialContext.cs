using UnityEngine;
using Velletra.Comm.Prop.ContainerContext;

/// <summary>
/// Marks a node as a material asset: its material is handed to whoever links to the node (objects'
/// material slots) while they request it.
/// </summary>
public class HoloMaterialContext : AAssetPropertyContext<Material>
{
    private readonly Material material;

    public HoloMaterialContext(Material material)
    {
        this.material = material;
    }

    protected override void Fetch()
    {
        liveAsset.Value = material;
    }

    protected override void Flush()
    {
        liveAsset.Value = null;
    }
}
