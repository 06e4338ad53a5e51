/*
 * Finds the camera and controller objects of a Unity XR rig by searching its children by name, and
 * caches each one once it is found. Controller lookups also depend on XR device handles, which are
 * read on Awake and read again on the main thread whenever a device connects.
 */
using System.Collections.Generic;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.XR;

public class UnityXrCameraRigAccessor : MonoBehaviour, ICameraRigAccessor
{
	public GameObject EyePosition()
	{
		if (cam == null)
		{
			// Cached after the first hit; a destroyed object compares equal to null in Unity, so
			// it is searched for again.
			cam = Velletra.EngineConnector.HelperFunctions.FindDeepChild(transform, "Main Camera")?.gameObject;
		}
		return cam;
	}
	public List<Camera> GetAllCameras()
	{
		List<Camera> allCams = new();
		Camera eye = EyePosition().GetComponent<Camera>();
		allCams.Add(eye);
		return allCams;
	}
	public GameObject LeftController()
	{
		// With no valid XR device at that hand there is no controller object, even if the child
		// exists.
		if (!left.isValid)
		{
			return null;
		}
		if (leftOb == null)
		{
			Transform t = Velletra.EngineConnector.HelperFunctions.FindDeepChild(transform, "LeftHand Controller");
			// A controller child with no children of its own is not cached, so the search repeats
			// on the next call.
			if (t == null || t.childCount == 0)
			{
				return null;
			}
			leftOb = t.gameObject;
		}
		return leftOb;
	}
	public GameObject RightController()
	{
		if (!right.isValid)
		{
			return null;
		}
		if (rightOb == null)
		{
			var t = Velletra.EngineConnector.HelperFunctions.FindDeepChild(transform, "RightHand Controller");
			if (t == null || t.childCount == 0)
			{
				return null;
			}
			rightOb = t.gameObject;
		}
		return rightOb;
	}
	
	
	GameObject cam;
	GameObject leftOb;
	GameObject rightOb;

	private InputDevice left;
	private InputDevice right;

	private void Awake()
	{
		InputDevices.deviceConnected += InputDevicesOndeviceConnected;
		UpdateInputDeviceRefs();
	}

	private void InputDevicesOndeviceConnected(InputDevice obj)
	{
		// Device refs are refreshed through the scheduler rather than directly inside the connect
		// callback.
		Singletons.Scheduler().ExecInMainThread(UpdateInputDeviceRefs);
	}

	private void UpdateInputDeviceRefs()
	{
		left = InputDevices.GetDeviceAtXRNode(XRNode.LeftHand);
		right = InputDevices.GetDeviceAtXRNode(XRNode.RightHand);
	}

	private void OnDestroy()
	{
		InputDevices.deviceConnected -= InputDevicesOndeviceConnected;
	}
	
	public Transform GetUiRaycasterForController(Transform ctrl)
	{
		// For a controller named "RightHand Controller" this looks for "[RightHand Controller]
		// Original Attach".
		return Velletra.EngineConnector.HelperFunctions.FindDeepChild(ctrl, "[" + ctrl.name + "] Original Attach");
	}
	public bool SpecialControllerReadyCheck(Transform ctrl)
	{
		// Unity OpenXR visual meshes don't have material data immediately. Isn't required for playback, anyway
		return true;
	}
}
