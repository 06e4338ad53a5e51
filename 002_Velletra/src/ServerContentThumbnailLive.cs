/*
 * Keeps an observable thumbnail texture for a notify data object. It starts at the default texture
 * and refetches through the thumbnail store whenever the object's thumbnail binding fires, falling
 * back to the default when there is no URL or no loaded texture.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.NotifyApi;
using UnityEngine;

/// <summary>
/// Aggregator for LibraryObject Thumbnail
/// </summary>
public class ServerContentThumbnailLive : IDisposable
{
    private Setting<Texture> thumbnail = new();
    public IReadonlySetting<Texture> Thumbnail => thumbnail;

    private IDisposable bnd;
    
    public ServerContentThumbnailLive(INotifyDataObject ob, Texture defaultTex)
    {
        thumbnail.Value = defaultTex;
        bnd = ob.Thumbnail.Bind(() => FetchThumbnail(ob, defaultTex));
    }

    private async void FetchThumbnail(INotifyDataObject ob, Texture defaultTex)
    {
        if (ob.Thumbnail.Value?.url == null)
        {
            thumbnail.Value = defaultTex;
            return;
        }

        // Keying on both id and URL makes a changed thumbnail URL for the same object a separate
        // store entry.
        var key = new Tuple<string, string>(ob.Id, ob.Thumbnail.Value.url);
        var texLoad = await ServerContentSystem.Instance.ThumbnailStore.Request(key, "Library Object Thumbnail Request", new Setting<int>()).Task;
        thumbnail.Value = texLoad?.texture ?? defaultTex;
    }

    public void Dispose()
    {
        bnd.Dispose();
    }
}
