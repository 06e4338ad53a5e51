/*
 * Keeps a RectTransform sized to the screen in pixels. While enabled, it subscribes to
 * Canvas.preWillRenderCanvases, and before canvases rebuild it sets sizeDelta to the screen width
 * and height whenever either differs from the cached values.
 */
using UnityEngine;

namespace MenuBindings
{
    [RequireComponent(typeof(RectTransform))]
    public class MatchScreenSize : MonoBehaviour
    {
        private RectTransform rectTransform;
        private int width;
        private int height;

        private void Awake()
        {
            rectTransform = transform as RectTransform;
        }

        private void OnEnable()
        {
            Canvas.preWillRenderCanvases += Canvas_preWillRenderCanvases;
        }

        private void Canvas_preWillRenderCanvases()
        {
            // width and height start at 0, so the first callback applies the size unless the
            // screen reports 0 by 0.
            if (Screen.width != width || Screen.height != height)
            {
                rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
                width = Screen.width;
                height = Screen.height;
            }
        }


        private void OnDisable()
        {
            Canvas.preWillRenderCanvases -= Canvas_preWillRenderCanvases;
        }
    }
}
