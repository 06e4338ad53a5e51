using System;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using UnityEngine;

/// <summary>
/// One user connected to the room (the local user or a remote one) as the app sees them: the
/// session user, their avatar in the room, their video and profile picture providers, and the
/// stream surfaces showing them.
/// </summary>
public class SessionUserWrapper
{
    public ISessionCommunicationUser User { get; }

    public bool IsLocalUser => User is ISessionCommunicationLocalUser;

    /// <summary>
    /// The user's avatar in the room; null until SetupCoPresenceVisualizer runs.
    /// </summary>
    public AvatarDisplay display;

    public UserVideoTextureProvider VideoTextureProvider { get; private set; }

    public UserProfileTextureProvider UserProfileTextureProvider { get; private set; }

    /// <summary>
    /// The stream surfaces currently showing this user.
    /// </summary>
    public readonly NotifyList<StreamDisplayComponent> StreamSurfaces = new NotifyList<StreamDisplayComponent>();

    /// <summary>
    /// Raised once, when the user leaves (or the wrapper is shut down).
    /// </summary>
    public event Action UserExited;

    private bool shutDown;

    public SessionUserWrapper(ISessionCommunicationUser user)
    {
        User = user;
    }

    /// <summary>
    /// Creates the video and profile picture providers.
    /// </summary>
    public void Initialize()
    {
        VideoTextureProvider = new UserVideoTextureProvider(User.ConnectionId);
        var streaming = User.ActiveVideoSource.Translating(source => source.Id != "black");
        var notifyUser = Singletons.NotifyController().Notify.UsersSystem.LookupUser(User.User.Id);
        var pictureUrl = notifyUser.SubSettingReadonly(u => u?.PictureUrl);
        UserProfileTextureProvider = new UserProfileTextureProvider(VideoTextureProvider, streaming, pictureUrl);
    }

    /// <summary>
    /// Builds the user's avatar in the room, driven by their co-presence; does nothing when it
    /// exists already.
    /// </summary>
    public void SetupCoPresenceVisualizer()
    {
        if (display != null || shutDown)
            return;

        var userData = User.User.UserData;
        // The avatar fades as the camera nears it; following a user marks their avatar as leading.
        // The local user's own avatar takes its layer from the camera type (hidden in first-person
        // and orthographic views, seen from behind in third-person ones) and, as their own hands,
        // does not block their pointer's raycasts meant for the scene.
        var avatar = new GameObject(userData.Value?.GetVisibleName() ?? User.ConnectionId);
        avatar.AddComponent<AvatarTransparencyController>();
        if (IsLocalUser)
        {
            avatar.AddComponent<Assets.Scripts.CoPresenceScripts.LocalUserAvatarTransparencyController>();
            avatar.AddComponent<SpecialRaycastIgnore>().IgnoresRaycast = c => true;
        }
        display = avatar.AddComponent<AvatarDisplay>();
        var volume = (User as ISessionCommunicationRemoteUser)?.Rtc?.CurrentReceivingVolume
                     ?? (User as ISessionCommunicationLocalUser)?.Rtc?.CurrentTransmittingVolume;
        display.Setup(this, User.LatestCoPresence,
            userData.Translating(ud => ud?.AvatarSelection),
            userData.Translating(ud => ud?.GetVisibleName()),
            userData.Translating(ud => ud?.UserLocation),
            volume);
    }

    /// <summary>
    /// Removes the avatar and the providers and raises UserExited.
    /// </summary>
    public void Shutdown()
    {
        if (shutDown)
            return;
        shutDown = true;

        if (display != null)
        {
            display.Shutdown();
            // Destroy is deferred to the end of the frame; deactivated, the avatar gets no
            // LateUpdate in between against the room being left.
            display.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(display.gameObject);
            display = null;
        }

        UserProfileTextureProvider?.Dispose();
        UserExited?.Invoke();
    }
}
