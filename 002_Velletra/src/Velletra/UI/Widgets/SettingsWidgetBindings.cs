/*
 * Opens the "Settings Menu" prefab as a popup through the popup placer found in the pointer
 * event's context.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.Rendering;

namespace Velletra.UI.Widgets
{
    public class SettingsWidgetBindings : MenuBindingsAttachment
    {
        public void Settings(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Settings Menu"));
        }

        public void Exit(VelletraPointerEvent cpe)
        {
        }
        
    }
}
