/*
 * Builds a library filter dropdown whose options follow a notifying dictionary of available
 * values, with a fixed first entry labelled Any.
 */
using Velletra.Base.Settings;
using Velletra.UI;

public class LibraryMenuFilterBindings : MenuBindingsAttachment
{

    public void Setup(string metadataFilterKeyId, ISetting<string> filterSelection, NotifyDictionary<string, string> presentFilterOptions)
    {
        var filterOptions = new NotifyList<DropdownOption> { new DropdownOption("", "Any") };
        // Each key added to presentFilterOptions adds an option, and a removed key removes every
        // option with that id.
        presentFilterOptions.BindAll((optKey, optVal) =>
        {
            filterOptions.Add(new DropdownOption(optKey, optVal));
        }, (optKey, optValue) =>
        {
            filterOptions.RemoveAll(opt => opt.Id == optKey);
        });
        
        dropdownItemLists["FilterType"] = filterOptions;
        dropdownValues["FilterType"] = filterSelection;

        var metaDataKey = CustomDataTable.LookupLibraryObjectKey(metadataFilterKeyId);
        // Falls back to the raw key id when the table has no entry for it.
        strings["FilterName"] = new Setting<string>((metaDataKey?.Name ?? metadataFilterKeyId) + ":");
    }
}
