using UnityEngine;

/// <summary>
/// Shows a splat's preview while it is placed (desktop or VR).
/// </summary>
public interface ISplatterVisualizer
{
    void Display(IContextAccessor context, ISplatProcessData splatPreviewData, ISplatObjectProcessData splatObjectPreview = null);
    void UpdatePosition(Vector3 pos, Vector3 rot, Vector3 scl);
    void Shutdown();
}
