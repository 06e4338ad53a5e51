/*
 * Fetches the same texture as the profile context but serves it as a thumbnail. Fetch requests the
 * user's combined menu texture and binds updates through SetLiveAsset, and Flush releases both.
 */
using System;
using Assets.Scripts;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.EngineConnector;

public class UserProfileThumbnailContext : AThumbnailPropertyContext<TextureWithUVs>
{
    private IRegistrationHook<TextureWithUVs, int> hook;
    private SessionUserWrapper user;
    private IDisposable hookHook;

    public UserProfileThumbnailContext(SessionUserWrapper user)
    {
        this.user = user;
    }

    protected override void Fetch()
    {
        hook = user.UserProfileTextureProvider.CreateCombinedUsersMenuTextureHook();
        hook.Request();
        var data = hook.Data;
        hookHook = data.Bind(SetLiveAsset);
    }

    protected override void Flush()
    {
        // The fields are set to null after release, so a repeated Flush, or one before Fetch, does
        // nothing.
        hook?.Release();
        hookHook?.Dispose();
        hook = null;
        hookHook = null;
    }

    private void SetLiveAsset(TextureWithUVs t)
    {
        liveAsset.Value = t;
    }
}
