// Stand-in for UnityEngine.XR.Interaction.Toolkit.XRController (XR Interaction Toolkit 2.x): drives its object's
// local pose from the tracked device at its node (the host's headset and controllers, UnityHost.HostXr).
namespace UnityEngine.XR.Interaction.Toolkit
{
    /// <summary>Binds a GameObject to an XR node and follows that device's pose.</summary>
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

        /// <summary>Follows the device's pose each frame while it is tracked.</summary>
        protected virtual void Update()
        {
            InputDevice device = InputDevices.GetDeviceAtXRNode(m_ControllerNode);
            if (device.TryGetFeatureValue(CommonUsages.devicePosition, out Vector3 position))
            {
                transform.localPosition = position;
            }
            if (device.TryGetFeatureValue(CommonUsages.deviceRotation, out Quaternion rotation))
            {
                transform.localRotation = rotation;
            }
        }
    }
}
