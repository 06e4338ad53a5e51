/*
 * Edits a constant link generator by choosing an asset from a skybox library popup. A selection
 * first clears the link. The chosen asset is then either matched to an existing object or inserted
 * as a new one, and its PropertyId is stored in the input setting. DoSetup exposes the current
 * selection as a display string and subscribes to input changes. Each change to input is sent out
 * as a new LinkGeneratorConst and committed, except during ValueUpdated, when the debounce flag
 * suppresses the echo.
 */
using System.Linq;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.LinkProp;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Comm.LiveTypes;
using System;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Base.Core;

public class LinkConstLibrarySourceEditor_Mobile : AGeneratorEditor<PropertyId, LinkGeneratorMetadata>
{
    /// <summary>
    /// This holds the selected object id. Every write after DoSetup raises InputOnChangedEvent.
    /// </summary>
    ISetting<PropertyId> input = new Setting<PropertyId>();

    /// <summary>
    /// This is true only while ValueUpdated writes input, so values that come from outside are not
    /// sent back.
    /// </summary>
    bool debounce;

    public void OpenContentPicker(VelletraPointerEvent ev)
    {
        Debug.LogError("OpenContentPicker 1");
        const LibraryMenuBindings.LibraryType libType = LibraryMenuBindings.LibraryType.Skyboxes;

        // The popup is built from the "Library Menu" prefab. Its callback receives the context,
        // the selected entries and a third argument that is unused here.
        ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Library Menu"), true, true,
            go => go.GetComponentInChildren<LibraryMenuBindings>().Setup(libType, ev.Context, "Skyboxes", "Select", false, true, (c, entries, orig) =>
            {
                Debug.LogError("OpenContentPicker 2");
                // The popup is closed before the selection is processed.
                c.Get<IPopupPlacer>().CloseTopPopup();

                // Only the first selected entry is used, and it is null when nothing was selected.
                var entry = entries.FirstOrDefault();

                //Always unassign on selection
                UpdateLinkSelection(PropertyId.Empty);

                Debug.LogError("OpenContentPicker 3");

                // This returns when there is no entry, or when a DefaultLibraryEntry has an empty
                // ContentId. Other entry types and null ids go on to the lookup.
                if ((entry == null) || ((entry as DefaultLibraryEntry)?.ObType as ContentTypeId)?.ContentId == "") return;

                Debug.LogError("OpenContentPicker 4");

                // The async asset work is scheduled on the main thread and named after this
                // method.
                Singletons.Scheduler().ExecInMainThreadTask(async () => {
                    Debug.LogError("OpenContentPicker 5");
                    var assetID = await entry.GetContentId();

                    //Check to see if this asset already exists in the content system
                    var find = Singletons.SessionController().CreateObjectController.SearchForAssetWithContentId(assetID);
                    // An existing object for the same content id is reused, so the asset is not
                    // inserted twice.
                    if (find != null)
                    {
                        UpdateLinkSelection(find);
                        return;
                    }

                    PropertyId newObjectId = null;

                    //Otherwise insert it at the world origin.  This loosely fits game-building paradigms, but we can expose this choice if desired
                    try
                    {
                        // The new object is created with an extra operation that sets its "wrapu"
                        // property to Repeat.
                        newObjectId = await AutomaticSplatExecutor.DoSplatAssetObject(assetID, entry.Name.Value, pid => new OpLive[]
                        {
                            PropertyOperationHelpers.BuildStringPropertyOp(pid.Push("wrapu"), new StringPropertyValue { Constant = TexturePropertyDefs.Textures_Wrap_Enum.Repeat.ToString() })
                        });
                    }
                    catch (Exception ex)
                    {
                        DebugOutput.Error($"Error while inserting from library at origin: {ex}");
                    }
                    
                    // If the insert threw, newObjectId is still null here, and input is set to
                    // null, which the display shows as "None".
                    UpdateLinkSelection(newObjectId);
                    Debug.LogError("OpenContentPicker 6");
                }, nameof(OpenContentPicker));

                Debug.LogError("OpenContentPicker 7");

            }));
    }


    private void UpdateLinkSelection(PropertyId link)
    {
        input.Value = link;
    }

    protected override void DoSetup()
    {
        strings["CurrentSelection"] = input.SubSettingReadonly(i =>
        {
            // Null and Empty both display "None".
            if (i == null || i == PropertyId.Empty) return new Setting<string>("None");

            var controlledObj = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(i);

            // This combines the container's context count with its name. A count of 2 with the
            // name "Sky" shows "Sky", while a count of 0 or an empty name shows "Missing".
            return controlledObj.ContainerContexts.CountSetting.MultiTranslate(controlledObj.GetStringProperty("name").Current.Translating(c => c.Value), (ctxtCount, currName) => ctxtCount > 0 && !string.IsNullOrEmpty(currName) ? currName : "Missing");
        });

        input.ChangedEvent += InputOnChangedEvent;
    }

    public override void MetaUpdated(LinkGeneratorMetadata meta)
    {
    }

    public override void ValueUpdated(IGenerator<PropertyId> newvalue)
    {
        // Generators of any other type leave the selection unchanged.
        if (!(newvalue is LinkGeneratorConst)) return;

        // The flag is set around the assignment, so the change event raised during it returns
        // early and does not emit a change or commit.
        debounce = true;
        input.Value = (newvalue as LinkGeneratorConst).Value;
        debounce = false;
    }

    public override void Dispose()
    {
        base.Dispose();

        // The handler is detached so the input setting no longer calls this editor after disposal.
        input.ChangedEvent -= InputOnChangedEvent;
    }

    private void InputOnChangedEvent(PropertyId newvalue, PropertyId oldvalue)
    {
        if (debounce) return;

        // The new value is sent as a constant generator first, then committed. Each callback is
        // skipped if it is not set.
        change?.Invoke(new LinkGeneratorConst(newvalue));
        commit?.Invoke();
    }
}
