using Velletra.EngineConnector;
using UnityEngine;
using Velletra.Base.Settings;

/// <summary>
/// Touch pointer: aims rays from the AR device camera in AR mode, else from the current spectator
/// camera.
/// </summary>
public class TouchInputHandler : ControllerAttachment, IInputHandler
{
	public RayPointingHandler pointingHandler;
	
	public ISetting<Ray> CurrentPointerRay { get; private set; }


	private void Start()
	{
		CurrentPointerRay = new Setting<Ray>();
		pointingHandler = Context.Get<RayPointingHandler>();
	}

	/// <summary>
	/// Touch's pointing input, does ar raycast
	/// </summary>
	/// <param name="livePressLocation"></param> can be different from the normalized position vector which is fixed to the start of the touch
	public void ReceivePointingEvent(Vector2 livePressLocation)
	{
		Camera pointerReference;
		int mask;
		 //main camera or ar camera in ar session
		if (Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value)
		{
			pointerReference = Singletons.DeviceInitManager().Device.EyePosition.GetComponent<Camera>();
			 
			// During manual floor calibration only the calibration layers are hit, so taps pick
			// the floor rather than scene content.
			if (Singletons.GlobalDataContainer().Get<ARDataContainer>().FloorPickingState.Value ==
			    ARDataContainer.FloorCalibrationState.ManuallyCalibrating)
			{
				mask = Singletons.GlobalDataContainer().Get<ARDataContainer>().ArCalibrationMasks;
			}
			else
			{
				mask = Layers.ArRaycastingLayerMask;
			}
		}
		else
		{
			pointerReference = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera;
			mask = pointerReference.cullingMask;
		}

		//turn into a touch ray
		var pointingRay = pointerReference.ScreenPointToRay(livePressLocation);
		
		//raw input0
		CurrentPointerRay.Value = pointingRay;

		
		//give the ray a new origin
		Ray offsetRay =
			new Ray(pointingRay.origin + pointerReference.transform.up * .020f, pointingRay.direction);

		if (!Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
		{
			// Outside a room both rays are zeroed, so nothing is hit; CurrentPointerRay still
			// keeps the real ray.
			pointingRay = new Ray(Vector3.zero, Vector3.zero);
			offsetRay = new Ray(Vector3.zero, Vector3.zero);
		}

		var gizmoMask = Singletons.DeviceInitManager().Device.Spectator.gizmoCamera.cullingMask;
		
		// Maps the touch to -1..1 with 0 at screen centre; a tap at the screen's top right gives
		// (1, 1).
		Vector2 normalizedScreenLocation = ((new Vector2(livePressLocation.x / Screen.width, livePressLocation.y / Screen.height)) - new Vector2(0.5f, 0.5f)) * 2;
			
		pointingHandler.ReceiveInputs(new InputState(pointerReference, pointingRay, offsetRay, mask, gizmoMask, normalizedScreenLocation));
	}
	
	public void ReceiveButtonEvent(ButtonState buttonState)
	{
		// Touch button events outside a room are dropped, matching the zeroed rays.
		if (!Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
		{
			return;
		}
		
		pointingHandler.ReceiveButtonEvent(buttonState);
	}
}
