/*
 * Marks a controller's root object and flags whether it is a VR controller.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector.DataFlags;
using UnityEngine;

public class ControllerRoot : MonoBehaviour
{
    public bool IsVrController;

}
