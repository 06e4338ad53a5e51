/*
 * Loads a texture for an asset property through a handle requested from a
 * TextureAssetObjectManager. Fetch takes the handle, copies its progress into ProgressOb and
 * queues SetTextureFromHandle on the main thread, which awaits the load and publishes the texture
 * with a full 0–1 UV rect into liveAsset. Flush releases the handle and clears both values.
 */
using System;
using System.Threading.Tasks;
using Assets.Scripts.ObjectsSystem;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.EngineConnector;
using UnityEngine;

public class TextureAssetContext : AAssetPropertyContext<TextureWithUVs>, ISpecifiedContentType
{
    private TextureAssetObjectManager texObManager;
    private IProcessTaskHandle<TextureLoader.TextureLoadedEntry> handle;

    public TextureAssetContext(TextureAssetObjectManager texObManager, bool isNormalMap)
    {
        this.texObManager = texObManager;
        ContentType = new TextureContentType() { Usage = isNormalMap ? TextureContentType.TextureType.NormalMap : TextureContentType.TextureType.Diffuse };
    }

    protected override void Fetch()
    {
        handle = texObManager.RequestTextureHandle();

        ProgressOb.Value = handle.Progress;
        
        // The texture is applied later on the main thread, so Fetch returns without waiting for
        // the load.
        Singletons.Scheduler().ExecInMainThreadTask(SetTextureFromHandle);
    }

    private async Task SetTextureFromHandle()
    {
        // Flush nulls the handle, so a task queued before a Flush finds nothing to apply.
        if (handle == null)
            return;

        try
        {
            var asset = await handle.Task;

            if (asset != null)
            {
                liveAsset.Value = new TextureWithUVs(asset.texture, new Rect(0f, 0f, 1f, 1f));
            }
            else
                Debug.Log($"Fetched a null texture from {texObManager.ObjectId}");

            ProgressOb.Value = null;
        }
        catch (OperationCanceledException)
        {
            // Cancellation clears the asset and progress without logging, unlike the general
            // exception case below.
            liveAsset.Value = null;
            ProgressOb.Value = null;
        }
        catch (Exception ex)
        {
            DebugOutput.Warning($"Exception in TextureAssetContext.SetAssetFromHandle: {ex}");
            
            liveAsset.Value = null;
            ProgressOb.Value = null;
        }
    }

    protected override void Flush()
    {
        handle?.Release();
        ProgressOb.Value = null;
        liveAsset.Value = null;
        handle = null;
    }

    public ContentType ContentType { get; }
}
