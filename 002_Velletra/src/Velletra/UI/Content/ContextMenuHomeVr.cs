/*
 * Fills a VR home context menu with bindings for the room name, guest status, room state, undo and
 * redo availability, and movement. Its button handlers forward presses to session actions. Only
 * ExitSpace and EndGuestSession read the pointer event, and they use it only for its context.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
    public class ContextMenuHomeVr : MenuBindingsAttachment
    {
        void Awake()
        {
            strings["RoomName"] = Singletons.SessionController().SessionName;
            bools["GuestUser"] = MenuBindingHelpers.BindIsGuestUser();
            bools["InRoom"] = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Translating(ss => ss == SessionStateData.State.InRoom);
            bools["CanSwitchScreenSelection"] = new Setting<bool>(DeviceInfo.Info.HasScreen && DeviceInfo.Info.HasSpatial);

            // SubSettingReadonly follows whichever undo/redo stack is current. A missing stack or
            // counter yields false, so both buttons read as unavailable when there is no stack.
            bools["CanUndo"] = Singletons.SessionController().UndoRedoStackSetting.SubSettingReadonly(urs => urs?.UndoableCommandsCounter?.IsSetSetting ?? new Setting<bool>(false));
            bools["CanRedo"] = Singletons.SessionController().UndoRedoStackSetting.SubSettingReadonly(urs => urs?.RedoableCommandsCounter?.IsSetSetting ?? new Setting<bool>(false));

            // Movement is offered only on devices without spatial AR.
            bools["MovementAvailable"] = new Setting<bool>(!DeviceInfo.Info.HasSpatialAr);
        }

        public void Undo(VelletraPointerEvent cpe) => SessionActions.UndoModel();
        public void Redo(VelletraPointerEvent cpe) => SessionActions.RedoModel();
        public void ExitSpace(VelletraPointerEvent cpe) => SessionActions.ExitRoomModel(cpe.Context); 
        public void EndGuestSession(VelletraPointerEvent cpe) => SessionActions.ExitAndLogoutGuest(cpe.Context); 
        public void ResetVoiceAndVideo(VelletraPointerEvent cpe) => Singletons.SessionController().RtcContext?.ForceRestartSystem();

        public void Cancel(VelletraPointerEvent cpe) => SpatialUi_ContextMenus.ContextMenus.TryCloseContextMenu();
    }
}
