using UnityEngine;

/// <summary>
/// Where the beam and the touchpad menu sit on a device's controller model.
/// </summary>
public interface IControllerOffsets
{
    Vector3 BeamOffset { get; }
    Vector3 BeamRotation { get; }
    Vector3 TrackpadOffset { get; }
    Vector3 TrackpadUiRotation { get; }
    float TrackpadScale { get; }
}
