/*
 * Supplies a thumbnail texture for an asset property: Fetch binds SetLiveAsset to the manager's
 * thumbnail handle so the texture it delivers is wrapped in TextureWithUVs and published, and
 * Flush clears the asset and disposes that binding.
 */
using System;
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.EngineConnector;
using UnityEngine;

public class TextureAssetThumbnailContext : AThumbnailPropertyContext<TextureWithUVs>
{
    private TextureAssetObjectManager texObManager;

    private IDisposable bnd;

    public TextureAssetThumbnailContext(TextureAssetObjectManager texObManager)
    {
        this.texObManager = texObManager;
    }

    protected override void Fetch()
    {
        bnd = texObManager.RequestThumbnailHandle().Bind(SetLiveAsset);
    }
    
    protected override void Flush()
    {
        liveAsset.Value = null;
        bnd?.Dispose();
    }
    
    private void SetLiveAsset(Texture tex)
    {
        liveAsset.Value = new TextureWithUVs(tex);
    }
}
