// Stand-in for UnityEngine.XR.Interaction.Toolkit.XRController (XR Interaction Toolkit 2.x): a tracked controller's
// node and model prefab, as data; nothing is tracked without a headset.
namespace UnityEngine.XR.Interaction.Toolkit
{
    /// <summary>Binds a GameObject to an XR controller node.</summary>
    public class XRController : MonoBehaviour
    {
        [SerializeField]
        private XRNode m_ControllerNode = XRNode.RightHand;

        [SerializeField]
        private Transform m_ModelPrefab;

        public XRNode controllerNode
        {
            get { return m_ControllerNode; }
            set { m_ControllerNode = value; }
        }

        public Transform modelPrefab
        {
            get { return m_ModelPrefab; }
            set { m_ModelPrefab = value; }
        }
    }
}
