using Velletra.Base.Settings;

namespace Assets.Avatar.Scripts
{
    /// <summary>
    /// Drives a rigged avatar's animation: gives the state the animation controller follows.
    /// </summary>
    public interface IAvatarControllerDriver
    {
        IReadonlySetting<AvatarAnimationState> CurrentState { get; }
    }
}
