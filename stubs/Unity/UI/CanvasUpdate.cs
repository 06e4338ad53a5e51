// Stand-in for UGUI's UnityEngine.UI.CanvasUpdate and ICanvasElement (com.unity.ugui).
namespace UnityEngine.UI
{
    /// <summary>The stages of the per-frame canvas update, in order.</summary>
    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4,
        MaxUpdateValue = 5
    }

    /// <summary>Something rebuilt during the canvas update (layout roots, scroll rects, graphics).</summary>
    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);

        Transform transform { get; }

        void LayoutComplete();

        void GraphicUpdateComplete();

        bool IsDestroyed();
    }
}
