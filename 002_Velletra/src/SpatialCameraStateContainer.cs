/*
 * Each frame feeds this transform, the camera rig and any controller beam transforms into a
 * SpatialCameraDataManager, then advances it by a clamped time step. Start attaches a follower set
 * up with the same manager.
 */
using UnityEngine;
using Velletra.EngineConnector;
using Velletra.EngineConnector.CameraSystem;

public class SpatialCameraStateContainer : MonoBehaviour
{
    const float TIMESTEP_MAX = 0.06f;
    public SpatialCameraDataManager CameraManager = new SpatialCameraDataManager();
    public SpatialControlPropertiesFollower ControlFollower;

    void Start()
    {
        ControlFollower = gameObject.AddComponent<SpatialControlPropertiesFollower>();
        ControlFollower.Setup(CameraManager);
    }

    private void Update()
    {
        // Each is null when the controller or its beam visualizer is missing; inactive children
        // are searched too.
        var leftControllerTransform = Singletons.DeviceInitManager().Device.LeftController?.GetComponentInChildren<LocalBeamVisualizer>(true)?.transform;
        var rightControllerTransform = Singletons.DeviceInitManager().Device.RightController?.GetComponentInChildren<LocalBeamVisualizer>(true)?.transform;
        CameraManager.UpdateCameraData(transform, Singletons.CameraRigTransform(), leftControllerTransform, rightControllerTransform);

        // Camera data is updated before the step; clamping to 0.06 means a 0.1 second frame is
        // stepped as 0.06.
        CameraManager.UpdateCamera(Mathf.Min(Time.deltaTime, TIMESTEP_MAX), transform, Singletons.CameraRigTransform());
    }
}
