/*
 * Extends the measuring menu bindings with two collapsible sections and two dropdowns bound to the
 * display space's measuring data. The mode dropdown maps the boolean Path setting to string ids,
 * and the units dropdown uses a string view of the units setting. Both sections collapse again
 * whenever the component is disabled.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content.ToolsMenu
{
    public class ToolMenuMeasureBindings : MeasuringMenuBindings
    {
        private Velletra.Base.Settings.Setting<bool> globalExpanded;
        private Velletra.Base.Settings.Setting<bool> localExpanded;

        protected override void Awake()
        {
            base.Awake();
            var modeController = HelperFunctions.GetModeControllerFromParentCamera(gameObject);
            context = modeController.GetContext();

            var measureData = context.Get<DisplaySpaceDataContainer>().Get<MeasuringDataHandler>();

            localExpanded = new Setting<bool>(false);
            this.bools["LocalExpanded"] = localExpanded;

            globalExpanded = new Setting<bool>(false);
            this.bools["GlobalExpanded"] = globalExpanded;

            // 2 point or multi point
            var dropdownModeValue = new Velletra.Base.Settings.TranslatingBidirSetting<bool, string>(measureData.Path,
                path => path ? "MultiPoint" : "2Point",
                pathStr => pathStr == "MultiPoint");

            // Path true reads as "MultiPoint" and false reads as "2Point". Writing any string
            // other than "MultiPoint" sets Path to false, so the option ids below must match these
            // strings exactly.
            this.dropdownValues["ModeDropdown"] = dropdownModeValue;
            this.dropdownItemLists["ModeDropdown"] = new Velletra.Base.Settings.NotifyList<DropdownOption>
            {
                new DropdownOption("2Point", "2 point"),
                new DropdownOption("MultiPoint", "Multiple Points")
            };

            // Units
            var dropdownUnitsValue = HelperFunctions.EnumSettingToStringSetting(measureData.DisplayedUnits);

            // These option ids are the values compared with dropdownUnitsValue, so each one must
            // equal the string that setting holds for its unit.
            this.dropdownValues["UnitsDropdown"] = dropdownUnitsValue;
            this.dropdownItemLists["UnitsDropdown"] = new Velletra.Base.Settings.NotifyList<DropdownOption>
            {
                   new DropdownOption("Meters", "Meters"),
                   new DropdownOption("Feet", "Feet"),
                   new DropdownOption("Inches", "Inches"),
                   new DropdownOption("Centimeters", "Centimeters"),
                   new DropdownOption("Millimeters", "Millimeters"),
            };
        }

        public void ToggleExpandLocal()
        {
            localExpanded.Toggle();
        }

        public void ToggleExpandGlobal()
        {
            globalExpanded.Toggle();

        }

        void OnDisable()
        {
            // Resetting on disable means both sections start collapsed each time the menu is shown
            // again.
            localExpanded.Value = false;
            globalExpanded.Value = false;
        }
    }
}
