// Stand-in for UnityEngine.Rendering.VolumeParameter and its typed forms (SRP core): one overridable setting;
// the clamped forms keep their value in range, as in SRP.
using System;

namespace UnityEngine.Rendering
{
    /// <summary>An overridable setting of a volume component.</summary>
    [Serializable]
    public abstract class VolumeParameter
    {
        public bool overrideState;
    }

    /// <summary>A setting of type <typeparamref name="T"/>.</summary>
    [Serializable]
    public class VolumeParameter<T> : VolumeParameter
    {
        protected T m_Value;

        public VolumeParameter(T value, bool overrideState = false)
        {
            m_Value = value;
            this.overrideState = overrideState;
        }

        public virtual T value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }
    }

    [Serializable]
    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value, bool overrideState = false) : base(value, overrideState)
        {
        }
    }

    [Serializable]
    public class MinFloatParameter : FloatParameter
    {
        public float min;

        public MinFloatParameter(float value, float min, bool overrideState = false) : base(value, overrideState)
        {
            this.min = min;
        }

        public override float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Max(value, min); }
        }
    }

    [Serializable]
    public class ClampedFloatParameter : FloatParameter
    {
        public float min;

        public float max;

        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState)
        {
            this.min = min;
            this.max = max;
        }

        public override float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, min, max); }
        }
    }

    [Serializable]
    public class ClampedIntParameter : VolumeParameter<int>
    {
        public int min;

        public int max;

        public ClampedIntParameter(int value, int min, int max, bool overrideState = false) : base(value, overrideState)
        {
            this.min = min;
            this.max = max;
        }

        public override int value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, min, max); }
        }
    }

    [Serializable]
    public class ColorParameter : VolumeParameter<Color>
    {
        public bool hdr;

        public bool showAlpha = true;

        public ColorParameter(Color value, bool hdr, bool showAlpha, bool showEyeDropper, bool overrideState = false) : base(value, overrideState)
        {
            this.hdr = hdr;
            // The showEyeDropper argument is ignored here. SRP's ColorParameter stores it in a
            // field of its own.
            this.showAlpha = showAlpha;
        }
    }
}
