/*
 * On Awake, a nested world-space canvas copies its root canvas's worldCamera, so both canvases use
 * the same camera.
 */
using UnityEngine;

namespace MenuBindings
{
    [RequireComponent(typeof(Canvas))]
    public class RootCanvasData : MonoBehaviour
    {
        private Canvas _canvas;

        private void Awake()
        {
            if (TryGetComponent(out _canvas) && !_canvas.isRootCanvas && _canvas.renderMode == RenderMode.WorldSpace)
            {
                _canvas.worldCamera = _canvas.rootCanvas.worldCamera;
            }
        }
    }
}
