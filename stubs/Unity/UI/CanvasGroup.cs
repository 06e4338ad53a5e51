// Stand-in for Unity's UnityEngine.CanvasGroup (UIModule).
namespace UnityEngine
{
    /// <summary>
    /// Fades, blocks or disables a whole UI sub-tree: Graphic raycasts honour blocksRaycasts and
    /// Selectables honour interactable; ignoreParentGroups stops groups above from applying.
    /// </summary>
    [DisallowMultipleComponent]
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        private float m_Alpha = 1f;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable { get; set; } = true;

        public bool blocksRaycasts { get; set; } = true;

        public bool ignoreParentGroups { get; set; }

        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return blocksRaycasts;
        }
    }
}
