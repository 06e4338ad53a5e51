// Stand-in for UnityEngine.AnimationCurve: keys evaluated as a cubic Hermite spline, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A curve through keyframes, sorted by time.</summary>
    [Serializable]
    public class AnimationCurve
    {
        private readonly List<Keyframe> keyList = new List<Keyframe>();

        public AnimationCurve(params Keyframe[] keys)
        {
            if (keys != null)
            {
                foreach (Keyframe key in keys)
                {
                    AddKey(key);
                }
            }
        }

        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;

        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        public int length
        {
            get { return keyList.Count; }
        }

        public Keyframe this[int index]
        {
            get { return keyList[index]; }
        }

        /// <summary>Inserts a key in time order; returns its index, or -1 when a key already sits at that time.</summary>
        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < keyList.Count && keyList[index].time < key.time)
            {
                index++;
            }
            if (index < keyList.Count && keyList[index].time == key.time)
            {
                return -1;
            }
            keyList.Insert(index, key);
            return index;
        }

        /// <summary>Sets the key's in and out slopes to a blend of the slopes to its neighbours; weight 0 evens them out.</summary>
        public void SmoothTangents(int index, float weight)
        {
            Keyframe key = keyList[index];
            float slopeIn = index > 0 ? Slope(keyList[index - 1], key) : float.NaN;
            float slopeOut = index < keyList.Count - 1 ? Slope(key, keyList[index + 1]) : float.NaN;
            float tangent;
            if (float.IsNaN(slopeIn))
            {
                tangent = float.IsNaN(slopeOut) ? 0f : slopeOut;
            }
            else if (float.IsNaN(slopeOut))
            {
                tangent = slopeIn;
            }
            else
            {
                tangent = (1f + weight) * 0.5f * slopeIn + (1f - weight) * 0.5f * slopeOut;
            }
            key.inTangent = tangent;
            key.outTangent = tangent;
            keyList[index] = key;
        }

        private static float Slope(Keyframe a, Keyframe b)
        {
            float dt = b.time - a.time;
            return dt == 0f ? 0f : (b.value - a.value) / dt;
        }

        public float Evaluate(float time)
        {
            if (keyList.Count == 0)
            {
                return 0f;
            }
            if (keyList.Count == 1)
            {
                return keyList[0].value;
            }
            float start = keyList[0].time;
            float end = keyList[keyList.Count - 1].time;
            float span = end - start;
            if (time < start)
            {
                time = Wrap(preWrapMode, time, start, span);
            }
            else if (time > end)
            {
                time = Wrap(postWrapMode, time, start, span);
            }
            for (int i = 0; i < keyList.Count - 1; i++)
            {
                Keyframe k0 = keyList[i];
                Keyframe k1 = keyList[i + 1];
                if (time <= k1.time)
                {
                    float dt = k1.time - k0.time;
                    if (dt <= 0f)
                    {
                        return k1.value;
                    }
                    float t = (time - k0.time) / dt;
                    float t2 = t * t;
                    float t3 = t2 * t;
                    // Only the keys' values and tangents enter this spline. Unity also applies
                    // tangent weights when a key's weightedMode asks for them, and it treats an
                    // infinite tangent as a step. Neither happens here.
                    return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * k0.outTangent * dt
                        + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * k1.inTangent * dt;
                }
            }
            return keyList[keyList.Count - 1].value;
        }

        private static float Wrap(WrapMode mode, float time, float start, float span)
        {
            if (span <= 0f)
            {
                return start;
            }
            float offset = time - start;
            switch (mode)
            {
                case WrapMode.Loop:
                    return start + (offset % span + span) % span;
                case WrapMode.PingPong:
                    float cycle = (offset % (2f * span) + 2f * span) % (2f * span);
                    return start + (cycle <= span ? cycle : 2f * span - cycle);
                default:
                    return Mathf.Clamp(time, start, start + span);
            }
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float slope = timeEnd == timeStart ? 0f : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, slope), new Keyframe(timeEnd, valueEnd, slope, 0f));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
        }
    }
}
