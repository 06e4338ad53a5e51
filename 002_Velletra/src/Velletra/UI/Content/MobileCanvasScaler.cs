/*
 * In play mode on phones only, replaces the scaler settings with match-width-or-height against a
 * portrait 828x1792 reference. This happens on Awake and again on every rect dimension change,
 * overriding whatever the creator set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class MobileCanvasScaler : CanvasScaler
    {
        protected override void OnRectTransformDimensionsChange()
        {
            base.OnRectTransformDimensionsChange();
            if (!Application.isPlaying)
                return;

            AdjustMobileCanvasScale();
        }

        protected override void Awake()
        {
            base.Awake();
            if (!Application.isPlaying)
                return;

            AdjustMobileCanvasScale();
        }

        private void AdjustMobileCanvasScale()
        {
            if (!DeviceInfo.Info.IsPhone)
                return;

            uiScaleMode = ScaleMode.ScaleWithScreenSize;
            screenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
            referenceResolution = new Vector2(828, 1792);
            // A value of 0.5 weights width and height equally when computing the scale factor.
            matchWidthOrHeight = 0.5f;
        }
    }
}
