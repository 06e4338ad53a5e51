using System.Collections.Generic;
using System.Linq;
using Velletra.Base.Collections;
using Velletra.Base.Settings;

/// <summary>
/// One user's video as a texture. Surfaces that show it take a hook and request it with the
/// quality level they need; the video receiver follows RequestedQuality (0 while nobody wants the
/// video) and hands each new frame to UpdateVideoTexture.
/// </summary>
public class UserVideoTextureProvider
{
    public string ConnectionId { get; }

    /// <summary>
    /// The latest video frame; null while the user sends no video.
    /// </summary>
    public IReadonlySetting<TextureWithUVs> VideoTexture => videoTexture;

    /// <summary>
    /// The highest quality any current holder requested; 0 when none.
    /// </summary>
    public IReadonlySetting<int> RequestedQuality => requestedQuality;

    private readonly Setting<TextureWithUVs> videoTexture = new Setting<TextureWithUVs>(null);
    private readonly Setting<int> requestedQuality = new Setting<int>(0);
    private readonly Dictionary<Hook, int> requests = new Dictionary<Hook, int>();

    public UserVideoTextureProvider(string connectionId)
    {
        ConnectionId = connectionId;
    }

    public void UpdateVideoTexture(TextureWithUVs texture)
    {
        videoTexture.Value = texture;
    }

    public IRegistrationHook<TextureWithUVs, int> CreateHook() => new Hook(this, videoTexture);

    /// <summary>
    /// A hook over any texture setting, counted in this provider's requests.
    /// </summary>
    internal IRegistrationHook<TextureWithUVs, int> CreateHook(IReadonlySetting<TextureWithUVs> data) => new Hook(this, data);

    private void SetRequest(Hook hook, int quality)
    {
        requests[hook] = quality;
        UpdateRequestedQuality();
    }

    private void RemoveRequest(Hook hook)
    {
        if (requests.Remove(hook))
            UpdateRequestedQuality();
    }

    private void UpdateRequestedQuality()
    {
        var quality = requests.Count == 0 ? 0 : requests.Values.Max();
        if (requestedQuality.Value != quality)
            requestedQuality.Value = quality;
    }

    private class Hook : IRegistrationHook<TextureWithUVs, int>
    {
        private readonly UserVideoTextureProvider owner;

        public Hook(UserVideoTextureProvider owner, IReadonlySetting<TextureWithUVs> data)
        {
            this.owner = owner;
            Data = data;
        }

        public IReadonlySetting<TextureWithUVs> Data { get; }

        public void Request() => Request(1);

        public void Request(int request) => owner.SetRequest(this, request);

        public void Release() => owner.RemoveRequest(this);
    }
}
