/*
 * Turns the desktop mouse position into scene pointing input: ReceivePointingEvent builds a ray
 * from the spectator's main camera, publishes it, and passes it to the RayPointingHandler with
 * culling masks, a centred screen position and modifier keys; that handler also gets button events
 * while the current camera is enabled.
 */
using Velletra.Base.Settings;
using UnityEngine;

public class MouseInputHandler : ControllerAttachment, IInputHandler
{
    private RayPointingHandler pointingHandler => Context.Get<RayPointingHandler>();
    
    public ISetting<Ray> CurrentPointerRay { get; private set; } = new Setting<Ray>();

    public bool MouseDown()
    {
        return Context.Get<ModeInteractor>().MouseDown;
    }

    public bool ButtonLocked(ButtonIdentifier button)
    {
        return Context.Get<ModeInteractor>().ButtonIsDown(button);
    }
    
    //fupdate pointing and button translation to editor commands
    public void ReceivePointingEvent()
    {
        //video phone is enabled or another mode,
        var spectator = Singletons.DeviceInitManager().Device.Spectator;
        Camera mainCam = spectator.GetComponent<SpectatorStateContainer>().mainCamera;

        if (!mainCam.enabled || !Singletons.GlobalDataContainer().Get<SessionStateData>().InRoom)
        {
            return;
        }

        // Viewport coordinates span 0 to 1 across the camera's view, so any value outside that
        // range means the cursor is off this view and nothing is sent.
        Vector3 pos = mainCam.ScreenToViewportPoint(UnityEngine.Input.mousePosition);; 
        //screen position out of player
        if (pos.x < 0 || pos.x > 1
                      || pos.y < 0 || pos.y > 1)
        {
            return;
        }
        

        Ray pointingRay = mainCam.ScreenPointToRay(UnityEngine.Input.mousePosition);
        
        CurrentPointerRay.Value = pointingRay;

        //give the ray a new origin
        Ray offsetRay =
            new Ray(pointingRay.origin + mainCam.transform.up * .020f, pointingRay.direction);

        var worldRaycastMask = mainCam.cullingMask;
        var gizmoMask = mainCam.transform.parent.GetComponent<SpectatorStateContainer>().gizmoCamera.GetComponent<Camera>().cullingMask;
        
        // Maps pixels to -1..1 about the screen centre; on a 1920-wide screen, x=480 gives
        // (0.25-0.5)*2 = -0.5. It uses the whole screen, not the camera viewport.
        Vector2 normalizedScreenLocation = ((new Vector2(UnityEngine.Input.mousePosition.x / Screen.width, UnityEngine.Input.mousePosition.y / Screen.height)) - new Vector2(0.5f, 0.5f)) * 2;
        
        pointingHandler.ReceiveInputs(new InputState(mainCam, pointingRay, offsetRay, worldRaycastMask, gizmoMask, normalizedScreenLocation,
            UnityEngine.Input.GetKey(KeyCode.LeftShift) || UnityEngine.Input.GetKey(KeyCode.RightShift),
            UnityEngine.Input.GetKey(KeyCode.LeftAlt) || UnityEngine.Input.GetKey(KeyCode.RightAlt), 
            UnityEngine.Input.GetKey(KeyCode.LeftControl) || UnityEngine.Input.GetKey(KeyCode.RightControl)));
    }

    public void ReceiveButtonEvent(ButtonState buttonState)
    {
        var mainCam = Singletons.DeviceInitManager().Device.Spectator.CurrentCamera;

        // Uses CurrentCamera rather than the mainCamera field read when pointing, so button events
        // are dropped whenever that camera is disabled.
        if (!mainCam.enabled)
        {
            return;
        }
        
        pointingHandler.ReceiveButtonEvent(buttonState);
    }
}
