/*
 * Returns fixed parts of a Vive camera rig by child position and by a fixed child path.
 */
using System.Collections.Generic;
using System.Linq;
using Velletra.EngineConnector;
using UnityEngine;

public class ViveCameraRigAccessor : MonoBehaviour, ICameraRigAccessor
{
	public GameObject EyePosition()
	{
		// The first child is taken as the eye, and the camera list holds only its Camera.
		return transform.GetChild(0).gameObject;
	}
	public List<Camera> GetAllCameras()
	{
		return new List<Camera>( new[] {EyePosition().GetComponent<Camera>()} );
	}
	public GameObject LeftController()
	{
		// Every step of the path must exist; if one is missing, Find returns null and the next
		// call throws.
		return transform.Find("ViveControllers").Find("Left").Find("RenderModel").Find("DeviceTracker").gameObject;
	}
	public GameObject RightController()
	{
		return transform.Find("ViveControllers").Find("Right").Find("RenderModel").Find("DeviceTracker").gameObject;
	}
	
	public Transform GetUiRaycasterForController(Transform ctrl)
	{
		return ctrl.Find("EventRaycaster");
	}
	public bool SpecialControllerReadyCheck(Transform ctrl)
	{
		// Vive only
		bool hasMaterials = ctrl.GetComponentsInChildren<MeshRenderer>().Any();
		return hasMaterials;
	}
}
