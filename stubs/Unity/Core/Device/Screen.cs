// Stand-in for UnityEngine.Device.Screen (Unity engine): the device-simulator-aware view of Screen.
namespace UnityEngine.Device
{
    public static class Screen
    {
        public static int width { get { return UnityEngine.Screen.width; } }

        public static int height { get { return UnityEngine.Screen.height; } }

        public static Rect safeArea { get { return UnityEngine.Screen.safeArea; } }
    }
}
