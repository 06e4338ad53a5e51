/*
 * Binds the home screen. Loading state and search text go through the serialized
 * SpaceTilesBindings, and the dark-theme flag follows the user's color scheme live. Create opens
 * the space-creation popup through the event's popup placer.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content
{
    public class HomeMenuBindings : MenuBindingsAttachment
    {
        [SerializeField]
        private SpaceTilesBindings spaceTilesBindings;
        
        private Setting<string> search;
        
        public void Awake()
        {
            // Dereferences spaceTilesBindings here, so it must be assigned in the inspector before
            // Awake runs.
            bools["LoadingRooms"] = spaceTilesBindings.LoadingRooms;
            textures["LoadingSpinnerGif"] = AssetsAccessor.GetLoadingSpinner();
            bools["IsDarkTheme"] = UserSettings.Instance.Scheme.Translating(s => s == ColorScheme.Dark);
        }

        public void SearchTextUpdated(string newValue)
        {
            spaceTilesBindings.SearchTextUpdated(newValue);
        }
                
        public void Create(VelletraPointerEvent cpe)
        {
            cpe.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Create Space Menu"));
        }
    }
}
