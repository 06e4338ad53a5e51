/*
 * On-screen joystick that turns pointer drags into a direction vector no longer than 1. The left
 * stick drives a pan camera strategy added on pointer down, updated on drag and removed on pointer
 * up. The right stick adds a rotate-around-eye strategy every frame while deflected. Instance is
 * set by each Awake, so with two sticks it refers to whichever awoke last.
 */
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector.CameraSystem;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField]
	private bool isLeftStick = true;

	[SerializeField] private RectTransform joystickContainerTrans;
	[SerializeField] private RectTransform joystickTrans;

	[HideInInspector]
	public Vector3 inputDirection = Vector3.zero;

	private ACameraMovementStrategy currStrat;

	public static VirtualJoystick Instance
	{
		get; private set;
	}

	private void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Assigned on pointer down but only used in log output.
	/// </summary>
	private int fingerID = 99;

	public void Update()
	{
		// Adds a new rotation every frame, so full deflection turns by 2° azimuth per frame and
		// the speed depends on frame rate.
		if(isLeftStick == false) {
			if(inputDirection.magnitude > 0f) {
				var r = new RotateAroundEyeCameraMovement {
					AzimuthRadians = inputDirection.x *  Angle.DegreesToRadians(2f),
					InclineRadians= inputDirection.z * Angle.DegreesToRadians(1f)
				};
				Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(r);
			}
			
			return;
		}
	}
	
	public void OnDrag(PointerEventData eventData) {
		Vector2 _localPos;

		RectTransformUtility.ScreenPointToLocalPointInRectangle(joystickContainerTrans, eventData.position, eventData.pressEventCamera, out _localPos);

		// Position is normalised to the container size and mapped to -1..1 by pivot. With pivot 0,
		// a touch at 75% of the width gives 0.75*2-1 = 0.5.
		_localPos.x = _localPos.x / joystickContainerTrans.sizeDelta.x;
		_localPos.y = _localPos.y / joystickContainerTrans.sizeDelta.y;

		float x = (joystickContainerTrans.pivot.x == 1) ? _localPos.x * 2 + 1 : _localPos.x * 2 - 1;
		float z = (joystickContainerTrans.pivot.y == 1) ? _localPos.y * 2 + 1 : _localPos.y * 2 - 1;

		inputDirection = new Vector3(x, 0, z);
		// Clamped to the unit circle; the knob moves up to a third of the container size.
		inputDirection = (inputDirection.magnitude > 1) ? inputDirection.normalized : inputDirection;

		joystickTrans.anchoredPosition = new Vector3(inputDirection.x * (joystickContainerTrans.sizeDelta.x / 3), inputDirection.z * (joystickContainerTrans.sizeDelta.y) / 3);

		if(isLeftStick) {
			// Recreated if a drag arrives without a prior pointer down.
			if(currStrat == null) {
				Debug.Log("curStrat is null, so assigning again");
				currStrat = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0f, 0f, 0f, new Setting<bool>(true));
				Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(currStrat);
			}
			
			CameraMovementHelpers.UpdatePanCameraMovementBehavior(currStrat, inputDirection.z, inputDirection.x);
		}

	}

	public void OnPointerDown(PointerEventData eventData) {
		Debug.Log("OnPointer down: "+ down + " : " + gameObject.name + " : " + eventData.pointerId+" : "+fingerID);
		fingerID = eventData.pointerId;
		// Applies the press position immediately, before any drag event.
		OnDrag(eventData);
		OnPointerDownAction?.Invoke();
		
		if(isLeftStick == true) {
			if(currStrat == null) {
				currStrat = CameraMovementHelpers.GetPanCameraMovementBehavior(true, 0f, 0f, 0f, new Setting<bool>(true));
				Singletons.DeviceInitManager().Device.Spectator.CameraManager.AddStrategy(currStrat);
			}
		}
	}

	
	public UnityEngine.Events.UnityAction OnPointerDownAction;
	public UnityEngine.Events.UnityAction OnPointerUpAction;
	
	/// <summary>
	/// Stays 0 here and only appears in the log messages.
	/// </summary>
	private int down = 0;
	
	public void OnPointerUp(PointerEventData eventData) {
		Debug.Log("OnPointer up: "+ down + " : " + gameObject.name + " : " + eventData.pointerId+" : "+fingerID);
		inputDirection = Vector3.zero;
		joystickTrans.anchoredPosition = Vector3.zero;

		OnPointerUpAction?.Invoke();
		if(isLeftStick == true) {
			// Clearing the strategy makes the next press create and add a fresh one.
			Singletons.DeviceInitManager().Device.Spectator.CameraManager.RemoveStrategy(currStrat);
			currStrat = null;
		}

	}

}
