// Stand-in for UnityEngine.IMECompositionMode (Unity engine): whether the input method editor composes text.
namespace UnityEngine
{
    public enum IMECompositionMode
    {
        Auto = 0,
        On = 1,
        Off = 2,
    }
}
