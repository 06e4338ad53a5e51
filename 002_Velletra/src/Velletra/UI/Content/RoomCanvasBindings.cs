/*
 * Binds the visibility of the in-room screen menus to the persistent open/closed flags and client
 * permission policies. Each policy-gated menu is visible only while both its open flag and the
 * live policy value are true. Policy evaluations and the transcription binding are disposed when
 * this object is destroyed. It also registers the canvas for tab navigation.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
    public class RoomCanvasBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened canvas replaces any earlier one.
        /// </summary>
        public static RoomCanvasBindings RoomCanvas;

        public UnityEngine.Transform PropertiesContainer;

        private DesktopPersistentMenusData menusData;

        void Awake()
        {
            RoomCanvas = this;

            menusData = Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();

            bools["JoystickVisible"] = menusData.JoystickOpen;

            bools["RoomCanvasVisible"] = Velletra.EngineConnector.UserSettings.Instance.ScreenspaceMenusVisible;

            var chatPolicy = RoleAndPermissionHelpers.EvaluateClientPolicy("space:chatMenu");
            DisposableDestructionHelpers.DisposeOnDestroy(chatPolicy, this);
            // For example, with ChatOpen true but the space:chatMenu policy false, ChatVisible is
            // false. It becomes true again when the policy changes, without touching the user's
            // flag.
            bools["ChatVisible"] = HelperFunctions.AndSetting(menusData.ChatOpen, chatPolicy.LiveValue);

            var userPolicy = RoleAndPermissionHelpers.EvaluateClientPolicy("space:usersList");
            DisposableDestructionHelpers.DisposeOnDestroy(userPolicy, this);
            bools["UsersMenuVisible"] = HelperFunctions.AndSetting(menusData.UsersOpen, userPolicy.LiveValue);

            var toolsPolicy = RoleAndPermissionHelpers.EvaluateClientPolicy("space:toolsMenu");
            DisposableDestructionHelpers.DisposeOnDestroy(toolsPolicy, this);
            bools["ToolsMenuVisible"] = HelperFunctions.AndSetting(menusData.ToolsMenuOpen, toolsPolicy.LiveValue);
        
            var propsPolicy = RoleAndPermissionHelpers.EvaluateClientPolicy("space:propertyMenu");
            DisposableDestructionHelpers.DisposeOnDestroy(propsPolicy, this);
            bools["PropertiesVisible"] = HelperFunctions.AndSetting(menusData.PropertiesMenuOpen, propsPolicy.LiveValue);
        
            var objectListPolicy = RoleAndPermissionHelpers.EvaluateClientPolicy("space:objectsList");
            DisposableDestructionHelpers.DisposeOnDestroy(objectListPolicy, this);
            bools["ObjectsListViewVisible"] = HelperFunctions.AndSetting(menusData.ObjectExplorerOpen, objectListPolicy.LiveValue);

            bools["TopRibbonVisible"] = menusData.TopRibbonOpen;

            bools["StreamMenuVisible"] = menusData.StreamMenuOpen;

            bools["TranscriptionHudActive"] = menusData.TranscriptionHudOpen;

            var hudAutoOpened = false; //We want to automatically open the first time we have an active transcriber, but the user can choose to close it as they'd like from there on out
            // The flag lives in this closure, so each canvas instance auto-opens the HUD at most
            // once. Later transcribers appearing again leave the user's choice alone.
            DisposableDestructionHelpers.DisposeOnDestroy(TranscriptionHelper.ExistsSetting().Bind(exists =>
            {
                if (exists && !hudAutoOpened)
                {
                    menusData.TranscriptionHudOpen.Value = true;
                    hudAutoOpened = true;
                }
            }), this);
        }

        public virtual void Start()
        {
            // Registered in Start rather than Awake, after this canvas's bindings are set up.
            Singletons.GlobalDataContainer().Get<TabbablesDataContainer>().TrackTabContainer(gameObject);
        }
    }
}
