// Stand-in for UnityEngine.ReflectionProbe: probe settings and render requests, as data.
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>Captures the surroundings into a cubemap in Unity; here a render request finishes at once.</summary>
    public sealed class ReflectionProbe : Behaviour
    {
        private int nextRenderId = 1;
        private int lastRenderId;

        public bool hdr { get; set; } = true;

        public int cullingMask { get; set; } = -1;

        public int resolution { get; set; } = 128;

        public ReflectionProbeTimeSlicingMode timeSlicingMode { get; set; } = ReflectionProbeTimeSlicingMode.AllFacesAtOnce;

        /// <summary>Requests a render and returns its id; with nothing to draw, the render is done at once.</summary>
        public int RenderProbe(RenderTexture targetTexture = null)
        {
            lastRenderId = nextRenderId++;
            return lastRenderId;
        }

        public bool IsFinishedRendering(int renderId)
        {
            return renderId <= lastRenderId;
        }
    }
}
