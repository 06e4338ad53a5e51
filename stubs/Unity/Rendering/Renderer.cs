// Stand-in for UnityEngine.Renderer: the materials a renderer draws with and its world bounds, as data.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    /// <summary>
    /// Base of every renderer. sharedMaterial(s) are the assigned assets; material(s) hand out per-renderer
    /// copies, made on first access, as in Unity.
    /// </summary>
    public class Renderer : Component
    {
        private Material[] shared = new Material[0];
        [NonSerialized]
        private bool[] owned = new bool[0];
        private bool rendererEnabled = true;

        public bool enabled
        {
            get { return rendererEnabled; }
            set { rendererEnabled = value; }
        }

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        public bool receiveShadows { get; set; } = true;

        public ReflectionProbeUsage reflectionProbeUsage { get; set; } = ReflectionProbeUsage.BlendProbes;

        public MotionVectorGenerationMode motionVectorGenerationMode { get; set; } = MotionVectorGenerationMode.Object;

        public int lightmapIndex { get; set; } = -1;

        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                if (shared.Length == 0)
                {
                    shared = new Material[1];
                }
                EnsureOwnedFlags();
                shared[0] = value;
                owned[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set
            {
                shared = value == null ? new Material[0] : (Material[])value.Clone();
                owned = new bool[shared.Length];
            }
        }

        /// <summary>This renderer's own copy of the first material (made on first access); setting assigns it as is.</summary>
        public Material material
        {
            get
            {
                if (shared.Length == 0)
                {
                    return null;
                }
                Instantiate(0);
                return shared[0];
            }
            set
            {
                sharedMaterial = value;
                owned[0] = true;
            }
        }

        /// <summary>This renderer's own copies of all its materials.</summary>
        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++)
                {
                    Instantiate(i);
                }
                return (Material[])shared.Clone();
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < owned.Length; i++)
                {
                    owned[i] = true;
                }
            }
        }

        /// <summary>Instantiate does not copy ownership, so a clone's flags are sized here on first use.</summary>
        private void EnsureOwnedFlags()
        {
            if (owned == null || owned.Length != shared.Length)
            {
                Array.Resize(ref owned, shared.Length);
            }
        }

        private void Instantiate(int index)
        {
            EnsureOwnedFlags();
            if (!owned[index] && shared[index] != null)
            {
                Material copy = new Material(shared[index]);
                copy.name = shared[index].name + " (Instance)";
                shared[index] = copy;
            }
            owned[index] = true;
        }

        /// <summary>World-space axis-aligned bounds of what the renderer draws.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds local;
                if (!TryGetLocalBounds(out local))
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                Vector3 min = local.min;
                Vector3 max = local.max;
                Bounds world = new Bounds(transform.TransformPoint(min), Vector3.zero);
                for (int i = 1; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z);
                    world.Encapsulate(transform.TransformPoint(corner));
                }
                return world;
            }
        }

        /// <summary>The bounds of the drawn geometry in the renderer's local space, when it has any.</summary>
        internal virtual bool TryGetLocalBounds(out Bounds local)
        {
            local = default(Bounds);
            return false;
        }
    }
}
