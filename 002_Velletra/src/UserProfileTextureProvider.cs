using System;
using System.Threading.Tasks;
using Velletra.Base.Collections;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;

/// <summary>
/// The picture that stands for a user: their live video while they stream it, otherwise their
/// profile picture (loaded from the picture URL of their account, a placeholder when unset).
/// </summary>
public class UserProfileTextureProvider : IDisposable
{
    /// <summary>
    /// True while the user streams video, so the users menu shows the video instead of the
    /// picture.
    /// </summary>
    public IReadonlySetting<bool> StreamingToUsersMenu { get; }

    public IReadonlySetting<TextureWithUVs> ProfilePicture => profilePicture;

    private readonly UserVideoTextureProvider video;
    private readonly Setting<TextureWithUVs> profilePicture = new Setting<TextureWithUVs>(null);
    private readonly IReadonlySetting<TextureWithUVs> usersMenuTexture;
    private readonly IReadonlySetting<TextureWithUVs> profileTexture;
    private readonly IReadonlySetting<string> pictureUrl;
    private IProcessTaskHandle<TextureLoader.TextureLoadedEntry> pictureHandle;

    public UserProfileTextureProvider(UserVideoTextureProvider video, IReadonlySetting<bool> streaming, IReadonlySetting<string> pictureUrl)
    {
        this.video = video;
        StreamingToUsersMenu = streaming;
        this.pictureUrl = pictureUrl;

        usersMenuTexture = new MultiTranslatingSetting<bool, TextureWithUVs, TextureWithUVs>(streaming, video.VideoTexture,
            (isStreaming, vid) => isStreaming && vid != null ? vid : null);
        usersMenuTexture = new MultiTranslatingSetting<TextureWithUVs, TextureWithUVs, TextureWithUVs>(usersMenuTexture, profilePicture,
            (vid, pic) => vid ?? pic);
        profileTexture = new MultiTranslatingSetting<TextureWithUVs, TextureWithUVs, TextureWithUVs>(video.VideoTexture, profilePicture,
            (vid, pic) => vid ?? pic);

        pictureUrl.ChangedEvent += PictureUrlOnChangedEvent;
        PictureUrlOnChangedEvent(pictureUrl.Value, null);
    }

    /// <summary>
    /// Video while streaming, otherwise the profile picture.
    /// </summary>
    public IRegistrationHook<TextureWithUVs, int> CreateCombinedUsersMenuTextureHook() => video.CreateHook(usersMenuTexture);

    /// <summary>
    /// Video whenever a frame is available, otherwise the profile picture (the avatar's face).
    /// </summary>
    public IRegistrationHook<TextureWithUVs, int> CreateCombinedProfileTextureHook() => video.CreateHook(profileTexture);

    public void Dispose()
    {
        pictureUrl.ChangedEvent -= PictureUrlOnChangedEvent;
        pictureHandle?.Release();
        pictureHandle = null;
    }

    private void PictureUrlOnChangedEvent(string newValue, string oldValue)
    {
        pictureHandle?.Release();
        pictureHandle = null;

        var url = string.IsNullOrWhiteSpace(newValue)
            ? null
            : UserSettings.Instance.ApiEndpoint.GetUriForRemoteContent(newValue)?.AbsoluteUri;
        if (string.IsNullOrWhiteSpace(url))
        {
            profilePicture.Value = new TextureWithUVs(AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image"));
            return;
        }

        var handle = ServerContentSystem.Instance.WebImageStore.Request(url, "User profile picture");
        pictureHandle = handle;
        _ = AwaitPicture(handle);
    }

    private async Task AwaitPicture(IProcessTaskHandle<TextureLoader.TextureLoadedEntry> handle)
    {
        try
        {
            var entry = await handle.Task;
            // A newer URL replaced this request meanwhile.
            if (pictureHandle != handle)
                return;
            profilePicture.Value = new TextureWithUVs(entry?.texture);
        }
        catch (OperationCanceledException)
        {
            // Released because a newer picture was requested; that request sets the picture.
        }
        catch (Exception e)
        {
            Debug.LogWarning($"Profile picture could not be loaded: {e.Message}");
            if (pictureHandle == handle)
                profilePicture.Value = new TextureWithUVs(AssetsAccessor.Images.Instance.StringToTexture("profile_unset_image"));
        }
    }
}
