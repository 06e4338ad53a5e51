using UnityEngine;
using UnityEngine.XR;
using UnityEngine.XR.Interaction.Toolkit;
using XRInputDevice = UnityEngine.XR.InputDevice;
using XRInputDevices = UnityEngine.XR.InputDevices;
namespace Assets._DeviceIntegrations.UnityXr
{

    /// <summary>
    /// A basic script to instantiate the appropriate render models for a given controller,
    /// which will match the individual models on the physical device
    /// 
    /// this script isn't necessary if you have a 3D model on hand. if you don't, or if you 
    /// want multiple, this script will load in the correct models for you.
    /// 
    /// add one or more of these to your hand nodes
    /// </summary>
    [DisallowMultipleComponent]
    public class XRRenderModel : MonoBehaviour
    {
        private GameObject m_ModelGO = null;

        public XRModelData data = null;    // optional

        private XRController _controller;

        private void Start()
        {
            // The search starts at the parent, so an XRController on this same object is skipped,
            // and a root object finds none.
            _controller = transform.parent?.GetComponentInParent<XRController>();
            // Without a controller, no model is loaded and no connect handler is attached.
            if (!_controller) return;
            XRInputDevice inputDevice = XRInputDevices.GetDeviceAtXRNode(_controller.controllerNode);
            if (inputDevice.isValid)
            {
                Transform model = data?.GetModel(inputDevice);
                SetupModel(model);
            }
            else
            {
                // The device isn't present yet. The handler stays attached until OnDestroy, so
                // every later matching connect rebuilds the model.
                XRInputDevices.deviceConnected += InputDevices_deviceConnected;
            }
        }

        private void InputDevices_deviceConnected(XRInputDevice obj)
        {
            if (CharacteristicCheck(obj.characteristics))
            {
                // data is optional. When it is null, the model is null and the controller's
                // modelPrefab is cleared too.
                Transform model = data?.GetModel(obj); _controller.modelPrefab = model;

                SetupModel(model);
            }
        }
        private void SetupModel(Transform m_ModelPrefab)
        {
            // Remove the earlier instance so repeated connects never stack models.
            if (m_ModelGO != null)
            {
                Destroy(m_ModelGO);
            }
            if (m_ModelPrefab != null)
            {
                m_ModelGO = Instantiate(m_ModelPrefab).gameObject;
                // Parent first, then reset the local pose and scale so the model sits exactly on
                // the hand node.
                m_ModelGO.transform.parent = transform;
                m_ModelGO.transform.localPosition = Vector3.zero;
                m_ModelGO.transform.localRotation = Quaternion.identity;
                m_ModelGO.transform.localScale = Vector3.one;
                m_ModelGO.transform.gameObject.SetActive(true);

                // This renames the container object, not the instance, after the prefab.
                gameObject.name = m_ModelPrefab.name + " (Container)";
            }
        }

        private bool CharacteristicCheck(InputDeviceCharacteristics characteristics)
        {
            // The flags must match exactly, so a device with any extra or missing flag is
            // rejected. Nodes other than the two hands always fail.
            if (_controller.controllerNode == XRNode.LeftHand)
            {
                // Xr check for left hand nodes only
                InputDeviceCharacteristics Xrcheck = (InputDeviceCharacteristics.HeldInHand | InputDeviceCharacteristics.Left | InputDeviceCharacteristics.TrackedDevice | InputDeviceCharacteristics.Controller);
                return characteristics == Xrcheck;
            }
            else if (_controller.controllerNode == XRNode.RightHand)
            {
                // Xr check for right hand nodes only
                InputDeviceCharacteristics Xrcheck = (InputDeviceCharacteristics.HeldInHand | InputDeviceCharacteristics.Right | InputDeviceCharacteristics.TrackedDevice |
                                                              InputDeviceCharacteristics.Controller);
                return characteristics == Xrcheck;
            }
            return false;
        }

        private void OnDestroy()
        {
            XRInputDevices.deviceConnected -= InputDevices_deviceConnected;
        }
    }
}
