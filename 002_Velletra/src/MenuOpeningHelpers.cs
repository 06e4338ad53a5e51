/*
 * Opens the streams menu in a way that depends on the platform. On desktop it sets the
 * StreamMenuOpen flag in the display-space data. Elsewhere it creates a spatial popup from the UI
 * prefab named "Presentation Settings Menu".
 */
using Velletra.Base.Core;
using Velletra.Base.Logging;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.UI;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class MenuOpeningHelpers
{
    public static void OpenStreamsMenu(IContextAccessor c)
    {
        if (c.IsDesktop())
            c.Get<DisplaySpaceDataContainer>().Get<DesktopPersistentMenusData>().StreamMenuOpen.Value = true;
        else
            c.Get<PopupPlacerSpatial>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Presentation Settings Menu"), false, true);
    }
}
