using Velletra.Base.Math;

namespace Velletra.Holo
{
    /// <summary>
    /// Where the camera goes, relative to the object, when it focuses on the object.
    /// </summary>
    public class FocusLocusData : ComponentData
    {
        public Float3 RelativeCameraPos;
        public Float3 RelativeFocusPosition;
    }
}
