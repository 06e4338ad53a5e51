/*
 * Switches a layout element's preferred width and height according to the current screen aspect
 * ratio. It binds to the screen-ratio setting when it starts and applies the first matching
 * breakpoint on each change. The binding is disposed on destroy.
 */
using System.Collections.Generic;
using Velletra.Comm.Prop;
using UnityEngine.UI;
using Velletra.Base.Settings;

namespace Velletra.UI
{
    public class AspectRatioLayoutElement : LayoutElement
    {
        [System.Serializable]
        public class BreakPoint
        {
            public float AspectRatio;
            public int PreferredWidth;
            public int PreferredHeight;
        }

        public List<BreakPoint> BreakPoints = new List<BreakPoint>();

        private System.IDisposable aspectRatioBinding;

        protected override void Start()
        {
            base.Start();
            aspectRatioBinding = MenuBindingHelpers.CurrScreenAspectRatio().Bind(OnAspectRatioChanged);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            aspectRatioBinding?.Dispose();
            aspectRatioBinding = null;
        }

        private void OnAspectRatioChanged(float ratio, float oldValue)
        {
            // The first breakpoint whose AspectRatio is strictly below the current ratio wins, so
            // the list must be ordered from highest to lowest. Example with breakpoints [1.5 →
            // 800x600, 1.0 → 600x600]: a ratio of 1.77 picks the first, 1.2 picks the second, and
            // 0.9 matches none, which leaves the preferred sizes unchanged.
            foreach (var breakPoint in BreakPoints)
            {
                if (ratio > breakPoint.AspectRatio)
                {
                    preferredWidth = breakPoint.PreferredWidth;
                    preferredHeight = breakPoint.PreferredHeight;
                    return;
                }
            }
        }
    }
}
