using System.Linq;
using Assets.Scripts;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Prop;
using Velletra.UI.Content;
using UnityEngine;

/// <summary>
/// Settings that many menus bind: whether the user is a guest, who is speaking, the screen's
/// aspect ratio, a board's width and simple icon animations.
/// </summary>
public static class MenuBindingHelpers
{
    /// <summary>
    /// Volume above which a user counts as speaking.
    /// </summary>
    private const float TalkingVolumeThreshold = 0.05f;

    private static IReadonlySetting<SessionUserWrapper> currentlyTalkingUser;

    public static IReadonlySetting<bool> BindIsGuestUser() =>
        Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Translating(u => u?.IsGuest ?? false);

    public static IReadonlySetting<bool> BindIsNotGuestUser() => BindIsGuestUser().Inverse();

    /// <summary>
    /// The loudest user in the room above the speaking threshold, or null; checked five times a
    /// second.
    /// </summary>
    public static IReadonlySetting<SessionUserWrapper> CurrentlyTalkingUser =>
        currentlyTalkingUser ??= new PolledSetting<SessionUserWrapper>(Singletons.Scheduler().BaseScheduler, 0.2f, FindTalkingUser);

    private static SessionUserWrapper FindTalkingUser()
    {
        var users = Singletons.SessionController()?.UsersController?.AllUsers;
        if (users == null)
            return null;
        return users
            .Select(u => (user: u, volume: VolumeOf(u)))
            .Where(v => v.volume > TalkingVolumeThreshold)
            .OrderByDescending(v => v.volume)
            .Select(v => v.user)
            .FirstOrDefault();
    }

    private static float VolumeOf(SessionUserWrapper user)
    {
        if (user?.User is ISessionCommunicationRemoteUser remote)
            return remote.Rtc?.CurrentReceivingVolume?.Value ?? 0f;
        if (user?.User is ISessionCommunicationLocalUser local)
            return local.Rtc?.Muted?.Value == true ? 0f : local.Rtc?.CurrentTransmittingVolume?.Value ?? 0f;
        return 0f;
    }

    /// <summary>
    /// Screen width over height, followed twice a second.
    /// </summary>
    public static IReadonlySetting<float> CurrScreenAspectRatio() =>
        new PolledSetting<float>(Singletons.Scheduler().BaseScheduler, 0.5f,
            () => Screen.height == 0 ? 1f : (float)Screen.width / Screen.height);

    /// <summary>
    /// The width of the board object id, following its size.
    /// </summary>
    public static IReadonlySetting<float> GetBoardWidth(PropertyId id)
    {
        var go = Singletons.SessionObjectTracker().FindGameObjectWithId(id);
        var board = go != null ? go.GetComponentInChildren<Board>(true) : null;
        if (board?.CurrentSize != null)
            return board.CurrentSize.Translating(size => size.x);
        var sizeController = go != null ? go.GetComponentInChildren<BoardSizeController>(true) : null;
        return new Setting<float>(sizeController != null ? sizeController.Width : 0f);
    }

    /// <summary>
    /// Cycles through the named UI images, one every interval seconds.
    /// </summary>
    public static IReadonlySetting<Texture> Gifify(float interval, params string[] imageNames)
    {
        var frames = imageNames.Select(n => AssetsAccessor.Images.Instance.StringToTexture(n)).ToArray();
        return new PolledSetting<Texture>(Singletons.Scheduler().BaseScheduler, interval,
            () => frames.Length == 0 ? null : frames[(int)(Time.time / interval) % frames.Length]);
    }
}
