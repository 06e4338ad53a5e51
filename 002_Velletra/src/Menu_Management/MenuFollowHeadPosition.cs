/*
 * Keeps a menu floating a set distance in front of the eye position. Each frame it eases toward
 * that point with SmoothDamp and turns to face the viewer.
 */
using UnityEngine;

namespace Menu_Management
{
public class MenuFollowHeadPosition : MonoBehaviour
{
    [SerializeField] private float speed;

    private Transform cam;

    private Vector3 velocity = Vector3.one;
    private ISpatialCanvasPreferences canvasPrefs;

    private float distanceFromEyes;

    private void Start()
    {
        canvasPrefs = DeviceInfo.Info.SpatialCanvasPreferences;

        cam = Singletons.EyePosition();
    }

    public void SetDistance(float newDistance)
    {
        distanceFromEyes = newDistance;
    }

    private void Update()
    {
        Vector3 deviceLocation = cam.transform.TransformPoint(0, 0, distanceFromEyes);

        // speed is passed as SmoothDamp's smooth time, so larger values make the menu trail
        // further behind.
        transform.position = Vector3.SmoothDamp(transform.position, deviceLocation, ref velocity, speed);

        Vector3 camPos = cam.transform.position;
        transform.LookAt(camPos);
        // LookAt points the forward axis at the camera, and the 180-degree turn makes the back
        // face the camera instead.
        transform.Rotate(Vector3.up, 180);
    }
}
}
