// Stand-in for Unity.AI.Navigation.NavMeshSurface (AI Navigation): baking records the walkable area as the world
// bounds of the renderers under the surface (no navigation mesh is generated).
using UnityEngine;

namespace Unity.AI.Navigation
{
    /// <summary>A navigation surface baked from the geometry under it.</summary>
    public class NavMeshSurface : MonoBehaviour
    {
        /// <summary>The baked walkable area, or null before BuildNavMesh.</summary>
        internal Bounds? BakedBounds { get; private set; }

        public void BuildNavMesh()
        {
            Bounds? area = null;
            foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            {
                if (!renderer.enabled)
                {
                    continue;
                }
                if (area.HasValue)
                {
                    Bounds grown = area.Value;
                    grown.Encapsulate(renderer.bounds);
                    area = grown;
                }
                else
                {
                    area = renderer.bounds;
                }
            }
            BakedBounds = area;
        }
    }
}
