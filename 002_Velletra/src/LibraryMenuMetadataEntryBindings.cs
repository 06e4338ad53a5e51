/*
 * Shows one metadata pair as "key:" and value labels. Names are looked up in CustomDataTable, and
 * the raw id is used for any part not found there.
 */
using Velletra.Base.Settings;
using Velletra.UI;
using Velletra.UI.Content;

public class LibraryMenuMetadataEntryBindings : MenuBindingsAttachment
{

    public void Setup(string metadataKeyId, string metadataValueId)
    {
        var customDataObjectKeyName = CustomDataTable.LookupLibraryObjectKey(metadataKeyId)?.Name ?? metadataKeyId;
        var customDataObjectValueName =
            CustomDataTable.LookupLibraryObjectValue(metadataKeyId, metadataValueId)?.Name ?? metadataValueId;
        
        strings["KeyName"] = new Setting<string>(customDataObjectKeyName + ":");
        strings["ValueName"] = new Setting<string>(customDataObjectValueName);
    }
}
