
/*
 * Opens the user's VR menus as spatial popups and can start presenting. Each menu handler looks up
 * a prefab by its display name and hands it to the PopupPlacerSpatial found in the pointer event's
 * context. The name strings must therefore match names known to the prefab lookup.
 */
namespace Velletra.UI.Content
{
    public class ContextMenuVrMyMenus : MenuBindingsAttachment
    {
        public void UsersMenu(VelletraPointerEvent cpe) => cpe.Context.Get<PopupPlacerSpatial>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Users Menu"));
        public void ChatMenu(VelletraPointerEvent cpe) => cpe.Context.Get<PopupPlacerSpatial>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Chat Menu"));
        public void ObjectsList(VelletraPointerEvent cpe) => cpe.Context.Get<PopupPlacerSpatial>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Objects List View"));
        public void Tools(VelletraPointerEvent cpe) => cpe.Context.Get<PopupPlacerSpatial>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Tools VR Menu"));

        /// <summary>
        /// Marks the local communication user as presenting, without choosing a stream first.
        /// </summary>
        public void Present(VelletraPointerEvent cpe) => Singletons.SessionController().LocalCommUser.Value.UpdateLocalUserPresentationState(true);
    }
}
