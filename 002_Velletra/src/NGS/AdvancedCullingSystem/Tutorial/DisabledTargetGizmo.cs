/*
 * Outlines in red, in the Scene view, the Bounds of this object's CullingTarget while that
 * component is disabled, so switched-off targets can be spotted.
 */
using UnityEngine;
using NGS.AdvancedCullingSystem.Static;

namespace NGS.AdvancedCullingSystem.Tutorial
{
    public class DisabledTargetGizmo : MonoBehaviour
    {
        private CullingTarget _target;


        private void Awake()
        {
            _target = GetComponent<CullingTarget>();
            if (_target == null)
            {
                enabled = false;
            }
        }

        private void OnDrawGizmos()
        {
            // _target is set only in Awake, so nothing is drawn before it has run.
            if (_target == null)
                return;

            if (_target.enabled)
                return;

            Gizmos.color = Color.red;
            Gizmos.DrawWireCube(_target.Bounds.center, _target.Bounds.size);
        }
    }
}
