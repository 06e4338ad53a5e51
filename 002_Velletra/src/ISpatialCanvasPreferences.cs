using UnityEngine;

/// <summary>
/// Placement and size preferences for spatial (VR) menus.
/// </summary>
public interface ISpatialCanvasPreferences
{
    Vector3 TooltipHandPlacement { get; }
    Vector3 CanvasScale { get; }
    Vector2 PreferredCanvasDimensions { get; }
    float DistanceFromEyes { get; }
    float MaxDistanceAwayFromEyes { get; }
    float HeightOffsetFromEyes { get; }
}
