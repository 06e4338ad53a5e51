// Stand-in for Unity's UnityEngine.ICanvasRaycastFilter (UIModule).
namespace UnityEngine
{
    /// <summary>A component that can reject a UI raycast at a screen point (masks, canvas groups).</summary>
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
