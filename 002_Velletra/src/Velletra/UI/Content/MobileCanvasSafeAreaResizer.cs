/*
 * Insets a RectTransform inside the screen safe area using per-device margins. Margins come from
 * OverridingMargins first and fall back to built-in defaults. Only phones subscribe to orientation
 * changes. Each change adjusts any ContentSizeFitter and then passes the margins with the parent
 * canvas scale factor to HelperFunctions.SetMarginWithinSafeArea. OnDestroy removes the
 * subscription under the same phone check.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class MobileCanvasSafeAreaResizer : MonoBehaviour
    {
        /// <summary>
        /// Only Phone and Tablet have defaults; any other device type finds no margins and takes
        /// the log branch.
        /// </summary>
        private readonly List<SafeAreaProperties> defaultMargins = new()
        {
            new SafeAreaProperties
            {
                Device = ClientDeviceTypeEnum.Phone,
                Margins = new CanvasMargins { Top = .02f, Bottom = .02f, Left = .05f, Right = .05f }
            },
            new SafeAreaProperties
            {
                Device = ClientDeviceTypeEnum.Tablet,
                Margins = new CanvasMargins { Top = .1f, Bottom = .1f, Left = .12f, Right = .12f }
            }
        };

        /// <summary>
        /// An entry here wins over the default for the same device; with duplicates, the first
        /// match is used.
        /// </summary>
        public List<SafeAreaProperties> OverridingMargins = new();

        [SerializeField]
        private RectTransform targetSafeAreaParent;

        public RectTransform TargetSafeAreaParent => targetSafeAreaParent;

        private void Awake()
        {
            // Falls back to this object's own transform; the cast requires it to be a
            // RectTransform.
            targetSafeAreaParent = targetSafeAreaParent == null ? (RectTransform)transform : targetSafeAreaParent;

            // On any device other than a phone, the component never subscribes and never applies
            // margins.
            if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone)
                return;

            Singletons.ScreenDisplayInformation().Orientation.ChangedEvent += OrientationOnChangedEvent;
            // Margins are applied once for the current orientation; the old value passed in is
            // only a placeholder default.
            OrientationOnChangedEvent(Singletons.ScreenDisplayInformation().Orientation,
                default);
        }

        /// <summary>
        /// This edits only the defaults, so an overriding entry for the same device still wins. An
        /// unknown device is ignored. Nothing is reapplied until the next orientation change.
        /// </summary>
        public void SetMargins(ClientDeviceTypeEnum device, float top, float bottom, float left, float right)
        {
            var marginToChange = defaultMargins.FirstOrDefault(sa => sa.Device == device);

            if (marginToChange != null)
                marginToChange.Margins = new CanvasMargins
                {
                    Top = top,
                    Bottom = bottom,
                    Left = left,
                    Right = right
                };
        }

        private void OrientationOnChangedEvent(ScreenOrientation newValue, ScreenOrientation oldValue)
        {
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone && TryGetComponent(out ContentSizeFitter rsizer))
                rsizer.enabled = false;

            // Vertical fit uses the preferred size in portrait and is unconstrained otherwise.
            if (DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone &&
                TryGetComponent(out ContentSizeFitter sizer))
                sizer.verticalFit = Singletons.ScreenDisplayInformation().IsPortrait
                    ? ContentSizeFitter.FitMode.PreferredSize
                    : ContentSizeFitter.FitMode.Unconstrained;

            SetDeviceSpecificSafeArea(DeviceInfo.Info.DeviceType);
        }

        private void SetDeviceSpecificSafeArea(ClientDeviceTypeEnum deviceType)
        {
            // For example, if OverridingMargins holds only a Tablet entry, a Phone falls through
            // to the default 0.02/0.02/0.05/0.05.
            var marginsToUse = OverridingMargins?.FirstOrDefault(m => m.Device == deviceType)?.Margins ??
                               defaultMargins?.FirstOrDefault(m => m.Device == deviceType)?.Margins;

            if (marginsToUse != null)
                HelperFunctions.SetMarginWithinSafeArea(targetSafeAreaParent, marginsToUse.Left,
                    marginsToUse.Right, marginsToUse.Top, marginsToUse.Bottom, GetComponentInParent<Canvas>()?.scaleFactor ?? 1f);
            else
                Debug.Log("MarginsToUse is null!");
        }

        private void OnDestroy()
        {
            if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone)
                return;

            Singletons.ScreenDisplayInformation().Orientation.ChangedEvent -= OrientationOnChangedEvent;
        }

        /// <summary>
        /// Serializable so OverridingMargins entries can be edited in the Inspector.
        /// </summary>
        [System.Serializable]
        public class CanvasMargins
        {
            public float Left;

            public float Right;
            public float Top;
            public float Bottom;
        }

        [System.Serializable]
        public class SafeAreaProperties
        {
            public ClientDeviceTypeEnum Device;

            public CanvasMargins Margins;
        }
    }
}
