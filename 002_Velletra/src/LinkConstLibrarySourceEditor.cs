/*
 * Edits a constant link generator by choosing content from the library menu. OpenContentPicker
 * opens the library popup; its callback clears the link, then on the main thread resolves the
 * chosen entry to an existing asset or inserts a new one, and writes the resulting id to input.
 * Writes to input raise InputOnChangedEvent, which emits a LinkGeneratorConst through change and
 * commit. ValueUpdated writes incoming values with debounce raised so they are not echoed back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Assets.Scripts;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.EngineConnector;
using Velletra.UI.Content;

public class LinkConstLibrarySourceEditor : AGeneratorEditor<PropertyId, LinkGeneratorMetadata>
{
    public void OpenContentPicker(VelletraPointerEvent ev)
    {
        // The library shows all objects unless the metadata asks for a Skybox texture, in which
        // case it is narrowed to skyboxes.
        LibraryMenuBindings.LibraryType libType = LibraryMenuBindings.LibraryType.AllObjects;
        if (curMeta.Edit != null && curMeta.Edit.ContentType is TextureContentType t && t.Usage == TextureContentType.TextureType.Skybox)
        {
            libType = LibraryMenuBindings.LibraryType.Skyboxes;
        }

        const string popupName = "Library Menu";
        ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName(popupName), true, true,
            go =>
            {
                // Called by the library menu with the selected entries; only the first entry is
                // used.
                void Logic(IContextAccessor c, List<ILibraryEntry> entries, bool orig)
                {
                    //clear popup
                    c.Get<IPopupPlacer>().CloseTopPopup();
                    
                    var entry = entries.FirstOrDefault();
                    // The link is cleared before the entry is checked, so a selection that is
                    // skipped below leaves the link empty, and that empty value is committed.
                    UpdateLinkSelection(PropertyId.Empty);
                    
                    //don't do anything if there's no entry to pull an id from,
                    //or it's a default entry without content
                    if (entry == null || (entry is DefaultLibraryEntry dle && dle.ObType is ContentTypeId ctype && ctype.ContentId == ""))
                        return;

                    Singletons.Scheduler().ExecInMainThreadTask(async () =>
                        {
                            var contentId = await entry.GetContentId();
                            // An asset already created for this content id is reused instead of
                            // inserting a second object.
                            var existing = Singletons.SessionController().CreateObjectController.SearchForAssetWithContentId(contentId);
                            if (existing != null)
                            {
                                UpdateLinkSelection(existing);
                                return;
                            }

                            PropertyId newObjectId = null;
                            try
                            {
                                // Otherwise a new asset object is inserted, with its wrapu string
                                // property set from the default wrap enum value.
                                newObjectId = await AutomaticSplatExecutor.DoSplatAssetObject(contentId, entry.Name.Value, pid =>
                                    new OpPropertyUpdateLive[]
                                    {
                                        PropertyOperationHelpers.BuildStringPropertyOp(pid.Push("wrapu"),
                                            new StringPropertyValue { Constant = default(TexturePropertyDefs.Textures_Wrap_Enum).ToString() })
                                    });
                            }
                            catch (Exception e)
                            {
                                // On failure the error is logged and newObjectId stays null, and
                                // that null is still written to the link below.
                                DebugOutput.Error($"Error while inserting from library at origin: {e}");
                            }

                            UpdateLinkSelection(newObjectId);
                        },
                        "OpenContentPicker");
                }

                var lib = go.GetComponentInChildren<LibraryMenuBindings>();
                lib.Setup(libType, ev.Context, "Skyboxes", "Select",false, true, Logic);
            });
    }

    private void UpdateLinkSelection(PropertyId link)
    {
        input.Value = link;
    }
    
    protected override void DoSetup()
    {
        // "None" for an empty id; otherwise the container is looked up under the session's
        // properties root, showing its live name when it has contexts and a non-empty name, and
        // "Missing" otherwise.
        strings["CurrentSelection"] = input.SubSettingReadonly<PropertyId, string>(i =>
        {
            if (i.IsEmptyId())
                return new Setting<string>("None");

            var sc = Singletons.SessionController().RoomSystem.PropertiesRoot.SearchForContainer(i);
            return new MultiTranslatingSetting<int, string, string>(
                sc.ContainerContexts.CountSetting,
                ((IPropertyValue<string>)sc.GetStringProperty("name")).Current.Translating(c => c.Value),
                (ctxtCount, currName) => ctxtCount != 0 && !string.IsNullOrEmpty(currName) ? currName : "Missing");
        });

        input.ChangedEvent += InputOnChangedEvent;
    }

    /// <summary>
    /// Metadata is not cached here; OpenContentPicker reads curMeta each time it runs.
    /// </summary>
    public override void MetaUpdated(LinkGeneratorMetadata meta)
    {
    }

    public override void ValueUpdated(IGenerator<PropertyId> newvalue)
    {
        if (newvalue is not LinkGeneratorConst)
            return;
        
        // debounce keeps this externally supplied value from being echoed back through change and
        // commit.
        debounce = true;
        input.Value = (newvalue as LinkGeneratorConst).Value;
        debounce = false;
    }

    public override void Dispose()
    {
        base.Dispose();
        input.ChangedEvent -= InputOnChangedEvent;
    }

    private void InputOnChangedEvent(PropertyId newvalue, PropertyId oldvalue)
    {
        if (debounce)
            return;
        
        // change receives the new constant before commit is invoked; either delegate may be null.
        change?.Invoke(new LinkGeneratorConst(newvalue));
        commit?.Invoke();
    }

    private ISetting<PropertyId> input = new Setting<PropertyId>();
    private bool debounce = false;
}
