// Stand-in for BOXOPHOBIC Atmospheric Height Fog's global fog component: a shader asset that is not
// here, so the fog settings are held as data for the code that sets them.
using UnityEngine;

namespace AtmosphericHeightFog
{
    public class HeightFogGlobal : MonoBehaviour
    {
        public float fogHeightStart;
        public float fogHeightEnd = 100f;
        public float fogHeightFalloff = 1f;
        public float fogDistanceFalloff = 1f;
        public Color fogColorEnd = Color.white;
        public float skyboxFogOffset;
        public float skyboxFogFill;
        public float directionalFalloff = 1f;
        public float directionalIntensity = 1f;
        public Color directionalColor = Color.white;
        public float noiseScale = 30f;
        public Vector3 noiseSpeed;
        public float noiseDistanceEnd = 200f;
        public float noiseIntensity = 1f;
    }
}
