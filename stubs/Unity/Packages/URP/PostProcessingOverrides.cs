// Stand-in for URP's post-processing volume overrides (UnityEngine.Rendering.Universal): their parameters with
// URP's defaults and ranges, as data (nothing is post-processed).
using System;

namespace UnityEngine.Rendering.Universal
{
    /// <summary>
    /// URP's Bloom also has clamp and lens-dirt parameters, which this stub leaves out.
    /// </summary>
    [Serializable]
    public sealed class Bloom : VolumeComponent
    {
        public MinFloatParameter threshold = new MinFloatParameter(0.9f, 0f);
        public MinFloatParameter intensity = new MinFloatParameter(0f, 0f);
        public ClampedFloatParameter scatter = new ClampedFloatParameter(0.7f, 0f, 1f);
        public ColorParameter tint = new ColorParameter(new Color(1f, 1f, 1f, 1f), false, false, true);
    }

    [Serializable]
    public sealed class ColorAdjustments : VolumeComponent
    {
        public FloatParameter postExposure = new FloatParameter(0f);
        public ClampedFloatParameter contrast = new ClampedFloatParameter(0f, -100f, 100f);
        public ColorParameter colorFilter = new ColorParameter(new Color(1f, 1f, 1f, 1f), true, false, true);
        public ClampedFloatParameter hueShift = new ClampedFloatParameter(0f, -180f, 180f);
        public ClampedFloatParameter saturation = new ClampedFloatParameter(0f, -100f, 100f);
    }

    /// <summary>
    /// URP's DepthOfField also has a mode parameter (Off, Gaussian or Bokeh, Off by default) and
    /// Gaussian start, end and radius settings; this stub keeps only the Bokeh parameters below.
    /// </summary>
    [Serializable]
    public sealed class DepthOfField : VolumeComponent
    {
        public MinFloatParameter focusDistance = new MinFloatParameter(10f, 0.1f);
        public ClampedFloatParameter aperture = new ClampedFloatParameter(5.6f, 1f, 32f);
        public ClampedFloatParameter focalLength = new ClampedFloatParameter(50f, 1f, 300f);
        public ClampedIntParameter bladeCount = new ClampedIntParameter(5, 3, 9);
        public ClampedFloatParameter bladeCurvature = new ClampedFloatParameter(1f, 0f, 1f);
        public ClampedFloatParameter bladeRotation = new ClampedFloatParameter(0f, -180f, 180f);
    }

    [Serializable]
    public sealed class SplitToning : VolumeComponent
    {
        public ColorParameter shadows = new ColorParameter(new Color(0.5f, 0.5f, 0.5f, 1f), false, false, true);
        public ColorParameter highlights = new ColorParameter(new Color(0.5f, 0.5f, 0.5f, 1f), false, false, true);
        public ClampedFloatParameter balance = new ClampedFloatParameter(0f, -100f, 100f);
    }

    public enum TonemappingMode
    {
        None = 0,
        Neutral = 1,
        ACES = 2,
    }

    [Serializable]
    public sealed class TonemappingModeParameter : VolumeParameter<TonemappingMode>
    {
        public TonemappingModeParameter(TonemappingMode value, bool overrideState = false) : base(value, overrideState)
        {
        }
    }

    [Serializable]
    public sealed class Tonemapping : VolumeComponent
    {
        public TonemappingModeParameter mode = new TonemappingModeParameter(TonemappingMode.None);
    }

    [Serializable]
    public sealed class WhiteBalance : VolumeComponent
    {
        public ClampedFloatParameter temperature = new ClampedFloatParameter(0f, -100f, 100f);
        public ClampedFloatParameter tint = new ClampedFloatParameter(0f, -100f, 100f);
    }
}
