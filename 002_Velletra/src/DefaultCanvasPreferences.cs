/*
 * Fixed spatial canvas settings. An 800×600 canvas scaled by 0.001 spans 0.8 by 0.6 units, placed
 * 0.8 units from the eyes.
 */
using UnityEngine;

public class DefaultCanvasPreferences : ISpatialCanvasPreferences
{
    public Vector3 TooltipHandPlacement => new Vector3(-.01f, .08f, -.04f);
    public Vector3 CanvasScale => Vector3.one * .001f;

    public Vector2 PreferredCanvasDimensions => new Vector2(800, 600);

    public float DistanceFromEyes => .8f;
    public float MaxDistanceAwayFromEyes => 1.5f;
    public float HeightOffsetFromEyes => .45f;
}
