using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Binds a notification that shows the current object selection. Setup decides whether the
    /// notification is visible and what text it shows, and stores the selection for the context
    /// menu. The notification is always hidden on phones and mobile WebGL. Otherwise it is shown
    /// only when the user's part-select notification setting is on, a scene-interaction, explorer
    /// or gizmo mode is active, and there is a single object or a MultiSelection. Deselect clears
    /// the selection, and OpenContextMenu opens the object context menu for the stored selection.
    /// </summary>
    public class ObjectSelectionViewBindings : MenuBindingsAttachment
    {
        private ISelection sel;
        
        public void Setup(ISelection sel)
        {
            this.sel = sel;

            var selectedObj = SelectionHelpers.GetSelectionSingularObject(sel);
            
            var shownByUser = new Setting<bool>(selectedObj != null || sel is MultiSelection);

            var validMode = Singletons.DesktopUIPointerContext().Get<ModeController>().ExplicitMode.Translating(em => em is SceneInteractionMode || em is ExplorerMode || em is GizmoMode);

            // Shows the single object's name, or for example "3 Selected" for a MultiSelection of
            // three, and an empty string otherwise.
            strings["SelectionText"] = new Setting<string>(selectedObj?.name ?? (sel is MultiSelection multiSel ? $"{multiSel.Multi.Length} Selected" : ""));
            
            if ((DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.Phone ||
                 DeviceInfo.Info.DeviceType == ClientDeviceTypeEnum.WebGlMobile))
            {
                bools["ShouldShowSelection"] = new Setting<bool>(false);
            }
            else
            {
                bools["ShouldShowSelection"] = UserSettings.Instance.PartSelectNotificationSetting
                    .AndSetting(validMode)
                    .AndSetting(shownByUser);
            }
        }

        public void Deselect(VelletraPointerEvent cpe)
        {
            ContextHelpers.ControllerDataContainer(cpe.Context).Get<SelectionData>().SelectNone();
        }

        public void OpenContextMenu(VelletraPointerEvent cpe)
        {
            var context = cpe.Context;
            
            var menu = ContextMenuHelpers.GetObjectContextMenu(context, sel);

            context.Get<IContextMenuPlacer>().PlaceContextMenu(menu, false);
        }
    }
}
