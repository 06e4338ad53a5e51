// Stand-in for UGUI's layout interfaces (com.unity.ugui, UnityEngine.UI).
namespace UnityEngine.UI
{
    /// <summary>A component that reports min, preferred and flexible sizes to layout groups.</summary>
    public interface ILayoutElement
    {
        void CalculateLayoutInputHorizontal();

        void CalculateLayoutInputVertical();

        float minWidth { get; }

        float preferredWidth { get; }

        float flexibleWidth { get; }

        float minHeight { get; }

        float preferredHeight { get; }

        float flexibleHeight { get; }

        int layoutPriority { get; }
    }

    /// <summary>A component that sets rect sizes and positions during a layout rebuild.</summary>
    public interface ILayoutController
    {
        void SetLayoutHorizontal();

        void SetLayoutVertical();
    }

    /// <summary>A layout controller that drives its children.</summary>
    public interface ILayoutGroup : ILayoutController
    {
    }

    /// <summary>A layout controller that drives its own rect.</summary>
    public interface ILayoutSelfController : ILayoutController
    {
    }

    /// <summary>Lets an object opt out of its parent layout group.</summary>
    public interface ILayoutIgnorer
    {
        bool ignoreLayout { get; }
    }
}
