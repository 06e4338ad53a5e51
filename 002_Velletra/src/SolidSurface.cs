using Assets.ObjectControllers;
using Velletra.Base.Settings;
using Velletra.Holo;

/// <summary>
/// Marks an object as solid ground: walking stops at it, objects can be placed on it and, when its
/// data allows, users can teleport onto it. Surfaces that allow teleporting are listed in
/// TrackedTeleportSurfaces (the default ground plane shows only while the list is empty).
/// </summary>
public class SolidSurface : HoloComponent<SolidSurfaceData>, IContentPostLoadSetup
{
    public static readonly NotifyList<SolidSurface> TrackedTeleportSurfaces = new NotifyList<SolidSurface>();

    /// <summary>Set on surfaces that are not content (the default ground plane): always teleportable.</summary>
    [UnityEngine.SerializeField] private bool overrideTeleportable;

    private bool setUp;

    /// <summary>
    /// Whether this surface allows teleporting.
    /// </summary>
    public bool OverrideIsTeleportable => overrideTeleportable || (Data.Value?.TeleportingAllowed ?? false);

    public void ContentPostLoadSetup()
    {
        if (setUp)
            return;
        setUp = true;
        Data.ChangedEvent += DataOnChangedEvent;
        UpdateTracking();
    }

    public void Shutdown()
    {
        if (!setUp)
            return;
        setUp = false;
        Data.ChangedEvent -= DataOnChangedEvent;
        TrackedTeleportSurfaces.Remove(this);
    }

    private void OnDestroy()
    {
        Shutdown();
    }

    private void DataOnChangedEvent(SolidSurfaceData newValue, SolidSurfaceData oldValue)
    {
        UpdateTracking();
    }

    private void UpdateTracking()
    {
        var tracked = TrackedTeleportSurfaces.Contains(this);
        if (OverrideIsTeleportable && !tracked)
            TrackedTeleportSurfaces.Add(this);
        else if (!OverrideIsTeleportable && tracked)
            TrackedTeleportSurfaces.Remove(this);
    }
}
