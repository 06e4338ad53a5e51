/*
 * Spawns swooshes whose trails spiral in onto a point. For each swoosh, BuildSwooshes instantiates
 * the prefab under this object and styles its TrailRenderer. It then walks a random start offset
 * inward, with shrink, jitter and rotation, to get keyframes. Those keyframes become three
 * per-axis curves of a legacy clip, which is played on the prefab's Animation component.
 */
using Velletra.Base.Math;
using Velletra.EngineConnector;
using UnityEngine;

namespace Assets.Scripts
{
    public class PingSwooshGeneratorScript : MonoBehaviour
    {
        public string id = "default";

        public GameObject swooshPrefab;
        public int swooshes = 16;
        public float fadeTime = 3; // Seconds
        public float size = 1;
        public float travel = 60; // Meters
        public float travelStepRatio = .5f;
        public float travelStepTime = .25f; // Seconds

        public Vector3 travelRotation = Vector3.up * 20; // Per travel step
        public float spaz = .2f;

        public void BuildSwooshes(Vector3 at, Color color)
        {
            // travelRotation's length is the angle in degrees and its direction is the axis; the
            // default turns 20 degrees about up on each step.
            Matrix4x4 travelRot = Matrix4x4.Rotate(Quaternion.AngleAxis(travelRotation.magnitude, travelRotation.normalized));

            for (int i = 0; i < swooshes; i++)
            {
                GameObject swoosh = Instantiate(swooshPrefab, transform);
                swoosh.name = $"Swoosh #{i + 1}";
                TrailRenderer tr = swoosh.GetComponent<TrailRenderer>();
                tr.startColor = color;
                tr.time = fadeTime;
                tr.startWidth = size;
                tr.endWidth = size;

                AnimationClip clip = new AnimationClip();
                // The legacy Animation component that plays this clip needs legacy clips.
                clip.legacy = true;
                clip.name = "Generated Swoosh Clip";

                System.Collections.Generic.List<Keyframe> xKeyframes = new System.Collections.Generic.List<Keyframe>();
                System.Collections.Generic.List<Keyframe> yKeyframes = new System.Collections.Generic.List<Keyframe>();
                System.Collections.Generic.List<Keyframe> zKeyframes = new System.Collections.Generic.List<Keyframe>();

                float distLeft = travel;
                // The start offset is Rand.RandomShell scaled by a random factor between 0.9 and
                // 1.1 times travel, which is 54 to 66 for the default of 60.
                var dir = (Rand.RandomShell() * Rand.RandomF(distLeft * .9f, distLeft * 1.1f)).ToVec3();
                dir.y = System.Math.Abs(dir.y);
                // Keys add at to the offset, so at is read in the same parent space as
                // localPosition.
                xKeyframes.Add(new Keyframe(0, at.x + dir.x));
                yKeyframes.Add(new Keyframe(0, at.y + dir.y));
                zKeyframes.Add(new Keyframe(0, at.z + dir.z));

                swoosh.transform.localPosition = dir;

                // Each pass pulls the offset in and rotates it. With travelStepRatio .5 the length
                // becomes (1 + 0.25) / 2 = 0.625 of the old one, plus jitter, so about 11 passes
                // take 60 below 0.5. At a ratio of 0 the length never shrinks and the loop does
                // not end.
                while (distLeft > .5f)
                {
                    float currDist = dir.magnitude;

                    // Move Out
                    float minDist = dir.magnitude * (1 - travelStepRatio * 1.5f);
                    float maxDist = (currDist + minDist) * .5f;

                    float distSpaz = (currDist - maxDist) * spaz;
                    // The jitter radius is spaz times the distance moved, which by default is 0.2
                    // × 0.375 = 0.075 of the current length.
                    var preMove = (Rand.RandomSphere() * distSpaz).ToVec3() + dir.normalized * maxDist;

                    dir = travelRot.MultiplyPoint(preMove);
                    distLeft = dir.magnitude;

                    // Key k sits at k × travelStepTime seconds, so 0, 0.25, 0.5 and so on by
                    // default.
                    xKeyframes.Add(new Keyframe(travelStepTime * xKeyframes.Count, at.x + dir.x));
                    yKeyframes.Add(new Keyframe(travelStepTime * yKeyframes.Count, at.y + dir.y));
                    zKeyframes.Add(new Keyframe(travelStepTime * zKeyframes.Count, at.z + dir.z));

                }

                xKeyframes.Add(new Keyframe(travelStepTime * xKeyframes.Count, at.x));
                yKeyframes.Add(new Keyframe(travelStepTime * yKeyframes.Count, at.y));
                zKeyframes.Add(new Keyframe(travelStepTime * zKeyframes.Count, at.z));

                var xCurve = new AnimationCurve(xKeyframes.ToArray());
                xCurve.postWrapMode = WrapMode.Once;
                xCurve.preWrapMode = WrapMode.Default;
                var yCurve = new AnimationCurve(yKeyframes.ToArray());
                yCurve.postWrapMode = WrapMode.Once;
                yCurve.preWrapMode = WrapMode.Default;
                var zCurve = new AnimationCurve(zKeyframes.ToArray());
                zCurve.postWrapMode = WrapMode.Once;
                zCurve.preWrapMode = WrapMode.Default;

                for (int j = 0; j < xKeyframes.Count; j++)
                {
                    xCurve.SmoothTangents(j, .1f);
                    yCurve.SmoothTangents(j, .1f);
                    zCurve.SmoothTangents(j, .1f);
                }

                clip.SetCurve("", typeof(Transform), "localPosition.x", xCurve);
                clip.SetCurve("", typeof(Transform), "localPosition.y", yCurve);
                clip.SetCurve("", typeof(Transform), "localPosition.z", zCurve);

                Animation anim = swoosh.GetComponent<Animation>();
                anim.AddClip(clip, "default");
                anim.Play("default");


                // Drops trail points recorded before the clip starts moving the swoosh.
                tr.Clear();
            }
        }
    }
}
