/// <summary>
/// Device setup whose OnDeviceAwake hook performs no work.
/// </summary>
public class EmptyDeviceSetup : IDeviceSetup
{
    public void OnDeviceAwake()
    {
        //noop
    }
}
