// Stand-in for UnityEngine.Rendering.Universal.UniversalAdditionalCameraData (URP): a camera's URP settings, as data.
namespace UnityEngine.Rendering.Universal
{
    /// <summary>URP's per-camera settings: which renderer of the pipeline asset the camera uses, and post-processing.</summary>
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Camera))]
    public sealed class UniversalAdditionalCameraData : MonoBehaviour
    {
        [SerializeField]
        private int m_RendererIndex = -1;

        /// <summary>Index into the pipeline asset's renderer list; -1 is the default renderer.</summary>
        internal int RendererIndex
        {
            get { return m_RendererIndex; }
        }

        public bool renderPostProcessing { get; set; }

        public void SetRenderer(int index)
        {
            m_RendererIndex = index;
        }
    }
}
