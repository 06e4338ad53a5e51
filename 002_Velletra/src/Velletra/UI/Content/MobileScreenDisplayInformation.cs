/*
 * Holds observable screen values, namely safe area, resolution and orientation, starting at a zero
 * rect, a zero vector and LandscapeLeft. Other components subscribe to their changed events.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class MobileScreenDisplayInformation : MonoBehaviour
    {
        public readonly Setting<Rect> SafeArea = new(Rect.zero);
        public readonly Setting<Vector2> Resolution = new(Vector2.zero);
        public readonly Setting<ScreenOrientation> Orientation = new(ScreenOrientation.LandscapeLeft);


        /// <summary>
        /// Always returns false, whatever Orientation holds.
        /// </summary>
        public bool IsPortrait
        {
            get
            {
                return false;
            }
        }
    }
}
