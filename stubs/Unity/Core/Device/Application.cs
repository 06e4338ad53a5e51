// Stand-in for UnityEngine.Device.Application (Unity engine): the device-simulator-aware view of Application.
namespace UnityEngine.Device
{
    public static class Application
    {
        public static bool isMobilePlatform { get { return UnityEngine.Application.isMobilePlatform; } }
    }
}
