/// <summary>
/// A component on a stream camera that works only while the camera streams: the camera stream
/// driver enables it when streaming starts and disables it when streaming stops.
/// </summary>
public interface ICameraStreamComponent
{
    void Enable();

    void Disable();
}
