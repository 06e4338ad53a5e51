/// <summary>
/// Finds AR planes and calibrates the room's floor to one of them.
/// </summary>
public interface IArPlanesManager
{
    void Start();
    void Stop();
    void AutoCalibrate();
    void TrackPlane(ArPlaneHandler plane);
    void CalibrateToPlane(ArPlaneHandler plane);
}
