/*
 * Turns cross-fade requests into an event instead of fading. A target alpha of exactly 0 raises
 * onAlphaActivated with false and exactly 1 raises it with true. Any other alpha, and the
 * duration, are ignored.
 */
using UnityEngine.UI;
using UnityEngine;
using MenuBindings;

namespace Assets.Scripts.MenuBindings
{
    public class GraphicFadeListener : Graphic
    {
        public UnityBoolEvent onAlphaActivated;

        public override void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (alpha == 0f)
            {
                onAlphaActivated.Invoke(false);
                return;
            }

            if (alpha == 1f)
            {
                onAlphaActivated.Invoke(true);
                return;
            }
        }
    }
}
