using Velletra.EngineConnector;
using UnityEngine;

public class BillboardAllDirections : MonoBehaviour
{
    public bool LockYPos;

    private void OnEnable()
    {
        ApplyBillboard();
    }

    void Update()
    {
        ApplyBillboard();
    }

    private void ApplyBillboard()
    {
        // Desktop view follows the spectator camera and otherwise the eye; either may be null.
        Transform Player =
            Singletons.ActiveCameraTracker().DesktopViewActive.Value
                ? Singletons.DeviceInitManager().Device.Spectator?.mainCamera?.transform
                : Singletons.EyePosition();

        if (Player == null) return;

        Vector3 Direction;
        if (Singletons.ActiveCameraTracker().DesktopViewActive.Value) 
            Direction = Player.forward; //When desktop mode, we want to flip the orientation making the label still face the player and not infront of them
        else
            Direction = -(Player.position - transform.position);

        if (LockYPos)
        {
            // Zeroing y keeps the label upright and turns it only about the vertical axis.
            Direction.y = 0;
        }

        transform.LookAt(transform.position + Direction, Vector3.up);
    }
}
