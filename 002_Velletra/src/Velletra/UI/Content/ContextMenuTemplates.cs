/*
 * Context menu entries that save the current room as a template, either for the user or for the
 * organisation. Awake evaluates one room policy per template kind and ties each evaluation's
 * lifetime to this component. It publishes their live values under the two Can...Template keys.
 * Both handlers take the room id from the session connection and await the notify room to read its
 * name. They then open the template creation popup with the matching customer flag.
 */
using System.Threading.Tasks;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;

namespace Velletra.UI.Content
{
    public class ContextMenuTemplates : MenuBindingsAttachment
    {
        void Awake()
        {
            var canMakeUserTemplate = RoleAndPermissionHelpers.EvaluateRoomPolicy("org:createTemplateSpace");
            canMakeUserTemplate.DisposeOnDestroy(this);
            
            var canMakeCustomerRoomTemplate = RoleAndPermissionHelpers.EvaluateRoomPolicy("org:createOrgTemplateSpace");
            canMakeCustomerRoomTemplate.DisposeOnDestroy(this);
            
            bools["CanMakeUserTemplate"] = canMakeUserTemplate.LiveValue;
            bools["CanMakeCustomerTemplate"] = canMakeCustomerRoomTemplate.LiveValue;
        }

        public void MakeUserRoomTemplate(VelletraPointerEvent cpe)
        {
            // The async helper is started without being awaited, so this handler returns at once
            // and the popup opens only after the room lookup completes.
            DoMakeUserRoomTemplate(cpe);
        }
        public void MakeCustomerRoomTemplate(VelletraPointerEvent cpe)
        {
            DoMakeCustomerRoomTemplate(cpe);
        }

        static async Task DoMakeUserRoomTemplate(VelletraPointerEvent cpe)
        {
            var context = cpe.Context;
            // The session id serves as the room id, both for the lookup and for the template
            // dialog.
            var currentRoomId = Singletons.SessionController().conn.SessionId;
            var currentRoom = await Singletons.NotifyController().Notify.RoomsSystem.StartListeningSpecificAsync(currentRoomId);
            
            OpenTemplateDialog(context, currentRoom.Name.Value, currentRoomId, false);
        }
        static async Task DoMakeCustomerRoomTemplate(VelletraPointerEvent cpe)
        {
            var context = cpe.Context;
            var currentRoomId = Singletons.SessionController().conn.SessionId;
            var currentRoom = await Singletons.NotifyController().Notify.RoomsSystem.StartListeningSpecificAsync(currentRoomId);
            
            OpenTemplateDialog(context, currentRoom.Name.Value, currentRoomId, true);
        }

        static void OpenTemplateDialog(IContextAccessor context, string roomName, string roomId, bool isCustomerTemplate)
        {
            context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Template Creation Menu"), false, true, go =>
            {
                go.GetComponentInChildren<TemplateCreationMenuBindings>().Setup(roomName, roomId, isCustomerTemplate);
            });
        }
    }
}
