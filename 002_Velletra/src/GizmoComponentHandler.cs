/*
 * Tints the object's child meshes and ties its active state to a boolean setting. SetupVis
 * subscribes and applies the current value at once. On phones, or when the device type is unset,
 * each change also asks a parent GizmoHandler_Mobile to adjust visibility.
 */
using Velletra.Base.Settings;
using UnityEngine;

public class GizmoComponentHandler : MonoBehaviour
{
    IReadonlySetting<bool> isVisible;

    public void Setup(Color color)
    {
        // Passing true includes inactive children, so parts that are currently hidden are tinted
        // too.
        foreach (MeshRenderer r in gameObject.GetComponentsInChildren<MeshRenderer>(true))
            r.material.color = color;
    }

    public void SetupVis(IReadonlySetting<bool> visible)
    {
        isVisible = visible;
        isVisible.ChangedEvent += IsVisibleOnChangedEvent;
        IsVisibleOnChangedEvent(isVisible.Value, false);
    }

    void IsVisibleOnChangedEvent(bool newValue, bool oldValue)
    {
        gameObject.SetActive(newValue);
        if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone ||
            DeviceInfo.Info.DeviceType == default(ClientDeviceTypeEnum))
            GetComponentInParent<GizmoHandler_Mobile>()?.AdjustVisibilityForMobile();
    }

    void OnDestroy()
    {
        isVisible.ChangedEvent -= IsVisibleOnChangedEvent;
    }
}
