/*
 * Keeps this RectTransform inset within the screen safe area. The inset is applied once on Awake
 * and again whenever the SafeArea setting changes; OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class MobilePopupSafeAreaHandler : MonoBehaviour
    {
        private void Awake()
        {
            Singletons.ScreenDisplayInformation().SafeArea.ChangedEvent += SafeAreaOnChangedEvent;
            SafeAreaOnChangedEvent(Singletons.ScreenDisplayInformation().SafeArea, new Rect());
        }

        private void SafeAreaOnChangedEvent(Rect newValue, Rect oldValue)
        {
            // The fitter stops driving the width, so it does not resize horizontally over the
            // margins.
            if (TryGetComponent(out ContentSizeFitter fitter))
                fitter.horizontalFit = ContentSizeFitter.FitMode.Unconstrained;

            var rTransform = (RectTransform)transform;
            if (DeviceInfo.Info.IsPhone)
                HelperFunctions.SetMarginWithinSafeArea(rTransform, 0.02f, 0.02f, 0.05f, 0.05f, GetComponentInParent<Canvas>()?.scaleFactor ?? 1f);

            if (DeviceInfo.Info.IsTablet)
                HelperFunctions.SetMarginWithinSafeArea(rTransform, 0.05f, 0.05f, 0.08f, 0.08f, GetComponentInParent<Canvas>()?.scaleFactor ?? 1f);
        }

        private void OnDestroy()
        {
            Singletons.ScreenDisplayInformation().SafeArea.ChangedEvent -= SafeAreaOnChangedEvent;
        }
    }
}
