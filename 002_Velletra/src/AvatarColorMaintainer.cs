using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

public class AvatarColorMaintainer : MonoBehaviour
{
    private IReadonlySetting<Color> avatarColor;

    public void Setup(IReadonlySetting<Color> avatarColor)
    {
        this.avatarColor = avatarColor;
        avatarColor.ChangedEvent += AvatarColorOnChangedEvent;
        // Calling the handler with the current value as both arguments applies the colour right
        // away, not only on the next change.
        AvatarColorOnChangedEvent(avatarColor.Value, avatarColor.Value);
    }

    public void Shutdown()
    {
        avatarColor.ChangedEvent -= AvatarColorOnChangedEvent;
    }

    private void AvatarColorOnChangedEvent(Color newvalue, Color oldvalue)
    {
        if (TryGetComponent<MeshRenderer>(out var meshRenderer))
            meshRenderer.sharedMaterial.SetMatColor(DeAlpha(newvalue));
        if (TryGetComponent<SkinnedMeshRenderer>(out var skinnedMeshRenderer))
            skinnedMeshRenderer.sharedMaterial.SetMatColor(DeAlpha(newvalue));
    }

    /// <summary>
    /// The three-argument Color constructor sets alpha to 1, so (0.2, 0.4, 0.6, 0.3) becomes (0.2,
    /// 0.4, 0.6, 1).
    /// </summary>
    private Color DeAlpha(Color c) => new Color(c.r, c.g, c.b);


    private void OnDestroy()
    {
        // Unsubscribing here as well stops a destroyed component from receiving further changes.
        avatarColor.ChangedEvent -= AvatarColorOnChangedEvent;
    }
}
