// Stand-in for UnityEngine.SkinnedMeshRenderer: the skinned mesh and its blend shape weights, as data.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Renders a mesh deformed by bones and blend shapes (no deformation is computed here).</summary>
    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> blendShapeWeights = new Dictionary<int, float>();

        public Mesh sharedMesh { get; set; }

        public float GetBlendShapeWeight(int index)
        {
            float weight;
            return blendShapeWeights.TryGetValue(index, out weight) ? weight : 0f;
        }

        public void SetBlendShapeWeight(int index, float value)
        {
            blendShapeWeights[index] = value;
        }

        internal override bool TryGetLocalBounds(out Bounds local)
        {
            local = sharedMesh != null ? sharedMesh.bounds : default(Bounds);
            return sharedMesh != null;
        }
    }
}
