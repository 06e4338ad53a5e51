/*
 * A layout group that switches between vertical and horizontal stacking with screen orientation.
 * In play mode it subscribes to Orientation and sets IsVertical for either portrait value. Each
 * layout pass then passes IsVertical to the base axis helpers, as the stock horizontal and
 * vertical groups do.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class VelletraResponsiveLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public bool IsVertical;

        protected override void Awake()
        {
            base.Awake();

            if (!Application.isPlaying)
                return;

            // Outside play mode there is no subscription, so IsVertical keeps its serialized
            // value.
            Singletons.ScreenDisplayInformation().Orientation.ChangedEvent += OrientationOnChangedEvent;
            OrientationOnChangedEvent(Singletons.ScreenDisplayInformation().Orientation.Value, default);
        }

        private void OrientationOnChangedEvent(ScreenOrientation newValue, ScreenOrientation oldValue)
        {
            // Changing the flag does not mark the layout dirty; it takes effect on the next layout
            // pass.
            IsVertical = newValue == ScreenOrientation.Portrait || newValue == ScreenOrientation.PortraitUpsideDown;
        }

        public override void CalculateLayoutInputHorizontal()
        {
            // The base call gathers the child rects, and only the horizontal pass needs it, as in
            // Unity's own layout groups.
            base.CalculateLayoutInputHorizontal();
            CalcAlongAxis(0, IsVertical);
        }

        public override void CalculateLayoutInputVertical()
        {
            CalcAlongAxis(1, IsVertical);
        }

        public override void SetLayoutHorizontal()
        {
            SetChildrenAlongAxis(0, IsVertical);
        }

        public override void SetLayoutVertical()
        {
            SetChildrenAlongAxis(1, IsVertical);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (!Application.isPlaying)
                return;

            Singletons.ScreenDisplayInformation().Orientation.ChangedEvent -= OrientationOnChangedEvent;
        }
    }
}
