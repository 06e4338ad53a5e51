/*
 * Exposes undo and redo availability to the ribbon and forwards the ribbon's buttons to
 * SessionActions.
 */
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;
using Velletra.UI.Content.TopRibbon;

namespace Velletra.UI.Content.TopRibbon.Components
{
    public class UndoRedoBindings : MenuBindingsAttachment
    {
        private void Awake()
        {
            var inRoom = Singletons.GlobalDataContainer().Get<SessionStateData>().SessionState.Translating(ss => ss == SessionStateData.State.InRoom);
            // Undo and redo are allowed only while the session is in a room and the space:undoRedo
            // policy grants it.
            bools["CanUndoRedo"] = inRoom.AndSetting(RoleAndPermissionHelpers.EvaluateRoomPolicy("space:undoRedo").LiveValue);
            
            // Follows whichever UndoRedoStack is current; when there is no stack or no counter,
            // the flag reads from a constant false setting.
            bools["CanUndo"] = new SubSettingReadonly<UndoRedoStack, bool>(Singletons.SessionController().UndoRedoStackSetting, urs => urs?.UndoableCommandsCounter?.IsSetSetting ?? new Setting<bool>(false), false);
            bools["CanRedo"] = new SubSettingReadonly<UndoRedoStack, bool>(Singletons.SessionController().UndoRedoStackSetting, urs => urs?.RedoableCommandsCounter?.IsSetSetting ?? new Setting<bool>(false), false);
        }

        public void Undo()
        {
            SessionActions.UndoModel();
        }
        
        public void Redo()
        {
            SessionActions.RedoModel();
        }
    }
}
