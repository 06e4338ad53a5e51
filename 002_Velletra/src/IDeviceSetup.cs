/// <summary>
/// Device-specific setup run when the device starts.
/// </summary>
public interface IDeviceSetup
{
    void OnDeviceAwake();
}
