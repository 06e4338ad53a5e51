// Stand-in for UGUI's UnityEngine.UI.SpriteState (com.unity.ugui).
using System;

namespace UnityEngine.UI
{
    /// <summary>The sprites a Selectable with a SpriteSwap transition shows in each state.</summary>
    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }

        public Sprite pressedSprite { get; set; }

        public Sprite selectedSprite { get; set; }

        public Sprite disabledSprite { get; set; }
    }
}
