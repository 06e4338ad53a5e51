/*
 * Opens the Quick Setup Menu as a popup through the pointer event's popup placer, except on phones
 * and unknown device types, where it does nothing.
 */
using Velletra.Holo;
using UnityEngine.EventSystems;

namespace Velletra.UI.Content
{
    public class ContextMenuAbout : MenuBindingsAttachment
    {
        public void AboutMenu(VelletraPointerEvent cpe)
        {
            if (DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Phone && DeviceInfo.Info.DeviceType != ClientDeviceTypeEnum.Unknown)
            {
                cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Quick Setup Menu"));
            }            
        }
    }
}
