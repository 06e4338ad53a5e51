/*
 * Draws a red wireframe box in the Scene view around this object's Renderer bounds whenever that
 * Renderer is disabled, so renderers switched off by culling can be seen while testing.
 */
using UnityEngine;
using NGS.AdvancedCullingSystem.Static;

namespace NGS.AdvancedCullingSystem.Tutorial
{
    public class DisabledRendererGizmo : MonoBehaviour
    {
        private Renderer _target;


        private void Awake()
        {
            _target = GetComponent<Renderer>();
            if (_target == null)
            {
                enabled = false;
            }
        }

        private void OnDrawGizmos()
        {
            // _target is set only in Awake, so nothing is drawn before Awake has found a Renderer.
            if (_target == null)
                return;

            if (_target.enabled)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(_target.bounds.center, _target.bounds.size);
        }
    }
}
