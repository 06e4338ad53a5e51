/*
 * Adds jumps to either end: 1 is the top and 0 the bottom for a bottom-to-top bar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI
{
    public class VelletraScrollbar : Scrollbar
    {
        public void ScrollToTop()
        {
            value = 1;
        }

        public void ScrollToBottom()
        {
            value = 0;
        }
    }
}
