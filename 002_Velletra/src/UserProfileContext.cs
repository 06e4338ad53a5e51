/*
 * Supplies a user's combined menu profile texture as a live asset. Fetch requests a texture hook
 * and binds its data so each new texture updates liveAsset, and Flush releases both the hook and
 * the binding.
 */
using System;
using Assets.Scripts;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Content;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.EngineConnector;

public class UserProfileContext : AAssetPropertyContext<TextureWithUVs>, ISpecifiedContentType
{
    private IRegistrationHook<TextureWithUVs, int> hook;
    private SessionUserWrapper user;
    public ContentType ContentType { get; } = new TextureContentType() { Usage = TextureContentType.TextureType.AvatarProfileTexture };
    private IDisposable hookHook;

    public UserProfileContext(SessionUserWrapper user)
    {
        this.user = user;
    }

    protected override void Fetch()
    {
        hook = user.UserProfileTextureProvider.CreateCombinedUsersMenuTextureHook();
        hook.Request();
        var data = hook.Data;
        hookHook = data.Bind(t => liveAsset.Value = t);
    }

    protected override void Flush()
    {
        // The null checks let Flush run before any Fetch, or twice in a row.
        hook?.Release();
        hookHook?.Dispose();
        hook = null;
        hookHook = null;
    }
}
