/*
 * Edits a constant link generator whose value is a property id naming a linked container, and
 * offers actions on that container: opening its properties menu, cloning a material, exporting and
 * uploading it, and picking new content. The actions that change the link assign the input
 * setting, which fires InputOnChangedEvent; that handler emits a new LinkGeneratorConst via change
 * and then calls commit. ValueUpdated writes incoming values with debounce raised so they are not
 * echoed back. DoSetup subscribes to input and derives the UI bindings from it and from the export
 * state fields.
 */
using System;
using System.Threading.Tasks;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Assets.Scripts;
using Assets.Scripts.Misc;
using Velletra.Base;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.LinkProp;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using UnityEngine;
using Object = UnityEngine.Object;

public class LinkConstEditor : AGeneratorEditor<PropertyId, LinkGeneratorMetadata>
{
    /// <summary>
    /// Does nothing when no link is set, dnh is null, or the container is not found or has no
    /// container contexts. Otherwise it appends the container to the properties menu stack, using
    /// the desktop controller for desktop contexts and the spatial controller for all others.
    /// </summary>
    public void GoToLinkProps(VelletraPointerEvent ev)
    {
        if (input.Value.IsEmptyId() || dnh == null)
            return;

        var p = dnh.SearchForContainer(input.Value);

        if (p == null || p.ContainerContexts.Count == 0)
            return;
        
        if (ev.Context.IsDesktop())
        {
            RoomMenuInitializer.DesktopPropertiesMenuController.SetPropertiesMenuState(true, new NodeSelection(p.AbsoluteId), StackAction.Append);
        }
        else
        {
            RoomMenuInitializer.SpatialDesktopPropertiesMenuController.SetPropertiesMenuState(ev.Context, true, new NodeSelection(p.AbsoluteId), StackAction.Append);
        }
    }

    public void CloneMaterial(VelletraPointerEvent ev)
    {
        // Search property set manager for this container
        if (input.Value.IsEmptyId() || (dnh.SearchForContainer(input.Value)?.ContainerContexts.Count ?? 0) == 0)
            return;

        // Only material metadata is handled: a null Edit or a texture type throws, and any other
        // content type falls through the switch without effect.
        if (curMeta.Edit == null)
            throw new NotImplementedException("Export type is not defined, export of this type not yet implemented.");
            
        switch (curMeta.Edit.ContentType)
        {
            case TextureContentType t:
                throw new NotImplementedException("Texture Export is not yet implemented.");
            case MaterialContentType m:
                // A fresh GUID string is passed to the clone executor along with the source
                // container; assigning the returned id to input fires InputOnChangedEvent, so the
                // link is changed to the clone and committed.
                var guid = Guid.NewGuid().ToString();
                var newContainer = CloneMaterialExecutor.CloneMaterial(dnh.SearchForContainer(input.Value), guid);
                input.Value = newContainer;
                break;
        }
    }

    /// <summary>
    /// Runs only when the link resolves to a container with contexts and both the content-export
    /// policy on that container and the client upload policy pass; otherwise it returns without
    /// feedback.
    /// </summary>
    public async void ExportToFile(VelletraPointerEvent ev)
    {
        if (input.Value.IsEmptyId() || (dnh.SearchForContainer(input.Value)?.ContainerContexts.Count ?? 0) == 0)
            return;

        //perms check
        var containerExportPerm = RoleAndPermissionHelpers.QuickEvaluateContentPolicy("content:contentExport", dnh.SearchForContainer(input.Value));
        var uploadPerm = RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:addDataToLibrary");
        
        if (!containerExportPerm || !uploadPerm)
            return;

        if (curMeta.Edit == null)
            throw new NotImplementedException("Export type is not defined, export of this type not yet implemented.");
            
        switch (curMeta.Edit.ContentType)
        {
            case TextureContentType t:
                throw new NotImplementedException("Texture Export is not yet implemented.");
            case MaterialContentType m:
                // The material is first written to a local file; a null or empty path ends the
                // export before any progress state is touched.
                var file = await ExportMaterialExecutor.ExportMaterialToFile(input.Value).Task;

                if (string.IsNullOrEmpty(file))
                    return;
                
                // Progress is reset before isExporting is raised, so a bound progress display
                // starts from 0 rather than the previous run's value.
                exportProgress.Value = 0;
                isExporting.Value = true;
                
                var uploadProc = new ProcessTask<string>("Upload new Content");
                uploadProc.Setup(
                        async _ =>
                        {
                            try
                            {
                                // A rejected file type makes the task return null instead of
                                // uploading.
                                if (HelperFunctions.CheckAndWarnFileTypeUploadPermissions(file) == false)
                                {
                                    return null;
                                }
                                
                                return await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(
                                    file, Singletons.SessionController().LocalUserId, default(ObjectUsageEnumRest), _, null);
                            }
                            catch (Exception e)
                            {
                                Debug.LogError(e);
                                // The error is logged and rethrown so the task still faults; the
                                // dialog below is then skipped.
                                throw;
                            }
                        },
                        new ProgressStep("Upload File", $"Uploading {file}."));
                
                var uploadHandle = uploadProc.GenerateHandle();

                // Each progress snapshot is forwarded to exportProgress on the main thread, which
                // in turn drives ExportProgress and ExportProgressString.
                var progBind = uploadHandle.Progress.ProgressSnapshotSetting().BindMainThread(snapshot =>
                    {
                        exportProgress.Value = snapshot.overallProgress;
                    }, "ExportToFile"
                );
                
                uploadProc.Execute();
                // The finally block disposes the progress binding and clears isExporting whether
                // the upload completes or throws.
                try
                {
                    await uploadHandle.Task;
                }
                finally
                {
                    progBind.Dispose();
                    
                    isExporting.Value = false;
                }
                
                // Reached only when the awaited upload did not throw; the message uses the
                // CurrentSelection name built in DoSetup.
                DialogHelper.Create.OkMessage(ev.Context, "okmsg", "Export Complete", strings["CurrentSelection"].Value + ".holomat uploaded to Library.");
                
                break;
        }
    }

    public void OpenContentPicker(VelletraPointerEvent ev)
    {
        // Defaults to a Details texture picker, which is also what is used when Edit is null or
        // its content type is neither texture nor material.
        ContentType linkType = new TextureContentType() {Usage = TextureContentType.TextureType.Details};
        if (curMeta.Edit == null)
            linkType = new TextureContentType() {Usage = TextureContentType.TextureType.Details};
        else
        {
            switch (curMeta.Edit.ContentType)
            {
                case TextureContentType t:
                    // Skybox and RadialGradient usages both open the picker for Skybox textures;
                    // every other texture usage gets Details.
                    linkType = t.Usage switch
                    {
                        TextureContentType.TextureType.Skybox => new TextureContentType
                            { Usage = TextureContentType.TextureType.Skybox },

                        TextureContentType.TextureType.RadialGradient => new TextureContentType
                            { Usage = TextureContentType.TextureType.Skybox },

                        _ => new TextureContentType {Usage = TextureContentType.TextureType.Details},
                    };
                    break;
                
                 case MaterialContentType m:
                     linkType = new MaterialContentType() {Usage = MaterialContentType.MaterialType.Material };
                     break;
            }
        }

        
        // The popup's link selector calls UpdateLinkSelection with the chosen source, which
        // resolves it to an asset id and writes input, triggering change and commit.
        ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Link Selector Menu"), true, true,
            go =>
        {
            var lsBindings = go.GetComponentInChildren<LinkSelectorMenuBindings>();
            
            lsBindings.Setup(ev.Context, linkType, UpdateLinkSelection, AssetsAccessor.Images.Instance.StringToTexture("skybox_default"));
        });
    }

    private async void UpdateLinkSelection(PaintStateData.MaterialSource src)
    {
        input.Value = PaintStateData.ResolveContentToAsset(src, false);
    }
    
    protected override void DoSetup()
    {
        // The live permission evaluation is disposed together with this editor via
        // DisposeOnDestroy.
        var uploadContentPermEval = RoleAndPermissionHelpers.EvaluateClientPolicy("content:addDataToLibrary");
        uploadContentPermEval.DisposeOnDestroy(this);
        // CanExport is true only while a link is set, the metadata marks material content, and the
        // upload permission holds.
        bools["CanExport"] =
            input.Translating(i => !i.IsEmptyId())
                .AndSetting(isMaterial)
                .AndSetting(uploadContentPermEval.LiveValue);
        
        // Yields "None" for an empty id and "Missing" when the container cannot be found, has no
        // contexts or has an empty name; otherwise it follows the container's name property live.
        strings["CurrentSelection"] = input.SubSettingReadonly<PropertyId, string>(i =>
        {
            if (i.IsEmptyId())
                return new Setting<string>("None");

            var sc = dnh.SearchForContainer(i);
            if (sc == null)
                return new Setting<string>("Missing");
            return new MultiTranslatingSetting<int, string, string>(
                sc.ContainerContexts.CountSetting, ((IPropertyValue<string>)sc.GetStringProperty("name")).Current.Translating(c => c.Value), (ctxtCount, currName) => ctxtCount != 0 && !string.IsNullOrEmpty(currName) ? currName : "Missing");
        });

        // The preview follows the linked asset id; HasPreview is false while no texture is
        // available.
        var pidPreview = HelperFunctions.GetPreviewOfContainer(this, input.Translating(i => new PaintStateData.MaterialSource() {FromAsset = i}), dnh)
            .Translating(tuv => tuv?.Texture);
        textures["Preview"] = pidPreview;
        bools["HasPreview"] = pidPreview.Translating(t => t != null);
        bools["IsExporting"] = isExporting;
        floats["ExportProgress"] = exportProgress;
        // Truncates rather than rounds: a progress of 0.456 gives (int)45.6 = 45, shown as "45%".
        strings["ExportProgressString"] = exportProgress.Translating(prog => $"{(int) (prog * 100)}%");

        input.ChangedEvent += InputOnChangedEvent;
    }

    public override void MetaUpdated(LinkGeneratorMetadata meta)
    {
        // isMaterial feeds CanExport; a null meta or a null Edit yields false.
        isMaterial.Value = meta?.Edit?.ContentType is MaterialContentType;
    }

    public override void ValueUpdated(IGenerator<PropertyId> newvalue)
    {
        // Other generator kinds are ignored and leave input unchanged.
        if (newvalue is not LinkGeneratorConst)
            return;
        
        // debounce suppresses InputOnChangedEvent while an externally supplied value is written,
        // so it is not sent back through change and commit.
        debounce = true;
        input.Value = (newvalue as LinkGeneratorConst).Value;
        debounce = false;
    }

    public override void Dispose()
    {
        base.Dispose();
        // Unsubscribing stops later input changes from invoking change and commit after disposal.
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

    /// <summary>
    /// Holds the linked property id; every write outside ValueUpdated is propagated as an edit.
    /// </summary>
    private ISetting<PropertyId> input = new Setting<PropertyId>();
    
    /// <summary>
    /// isExporting and exportProgress are written only by ExportToFile and are exposed to the UI as
    /// IsExporting, ExportProgress and ExportProgressString.
    /// </summary>
    private ISetting<bool> isExporting = new Setting<bool>(false);
    private ISetting<float> exportProgress = new Setting<float>(0);

    private ISetting<bool> isMaterial = new Setting<bool>(false);
    
    private bool debounce = false;
}
