/// <summary>
/// Tracks AR images (AR trackers) with the device's AR system.
/// </summary>
public interface IArImageTrackerManager
{
    void Start();
    void Stop();
    void Shutdown();
    void TrackImage(ArTrackerComponent imageToTrack);
    void UntrackImage(ArTrackerComponent imageToUntrack);
    void UpdateTrackerSize(ArTrackerComponent imageToUpdate);
}
