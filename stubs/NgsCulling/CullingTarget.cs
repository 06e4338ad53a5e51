// Stand-in for the NGS Advanced Culling System's static culling target: no culling runs here, so a
// target stays enabled and its bounds are those of the renderers under it.
using UnityEngine;

namespace NGS.AdvancedCullingSystem.Static
{
    public class CullingTarget : MonoBehaviour
    {
        public Bounds Bounds
        {
            get
            {
                var renderers = GetComponentsInChildren<Renderer>();
                if (renderers.Length == 0)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }

                var bounds = renderers[0].bounds;
                for (int i = 1; i < renderers.Length; i++)
                {
                    bounds.Encapsulate(renderers[i].bounds);
                }
                return bounds;
            }
        }
    }
}
