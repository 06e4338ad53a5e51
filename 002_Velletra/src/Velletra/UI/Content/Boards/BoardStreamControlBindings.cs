/*
 * Binds a streaming board's width, a name-text width derived from it, and the presenter status
 * shown as the stream name.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Prop;

namespace Velletra.UI.Content.Boards
{
    public class BoardStreamControlBindings : MenuBindingsAttachment
    {
        public void Setup(PropertyId id)
        {
            var streamController = Singletons.SessionObjectTracker().FindGameObjectWithId(id).GetComponentInChildren<StreamBoardUiController>(true);

            var boardWidth = MenuBindingHelpers.GetBoardWidth(id);
            
            floats["BoardWidth"] = boardWidth.Translating(w =>
            {
                UnityEngine.MonoBehaviour.print(w);
                return w;
            });

            // Leaves a 20-unit margin but never drops below 40: width 100 gives 80, and width 50
            // gives 40.
            floats["NameTextWidth"] = boardWidth.Translating(w => UnityEngine.Mathf.Max(40, w - 20));
            
            strings["StreamName"] = streamController.PresenterStatus;
        }
    }
}
