/*
 * Placeholder AR managers that implement the image-tracker, plane and session interfaces but do
 * nothing. Every method returns immediately.
 */
using UnityEngine;

public class EmptyArImageTrackerManager : IArImageTrackerManager
{
    public void Shutdown()
    {

    }

    public void Start()
    {

    }

    public void Stop()
    {

    }

    public void TrackImage(ArTrackerComponent imageToTrack)
    {

    }

    public void UntrackImage(ArTrackerComponent imageToUntrack)
    {

    }

    public void UpdateTrackerSize(ArTrackerComponent imageToUpdate)
    {

    }
}

public class EmptyArPlanesManager : IArPlanesManager
{
    public void Start()
    {

    }

    public void Stop()
    {

    }

    public void AutoCalibrate()
    {

    }

    public void TrackPlane(ArPlaneHandler plane)
    {

    }

    public void CalibrateToPlane(ArPlaneHandler plane)
    {

    }
}

public class EmptyArSessionManager : IArSessionManager
{
    public void Start()
    {

    }

    public void Stop()
    {

    }

    public Texture GetCameraTexture()
    {
        // No camera feed exists here, so GetCameraTexture always returns null and callers receive
        // no texture.
        return null;
    }
}
