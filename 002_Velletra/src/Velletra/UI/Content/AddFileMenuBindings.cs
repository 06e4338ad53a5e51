/*
 * Lets the user pick a file, decide how it must be processed, and upload it into a content
 * library, while exposing the menu's state to the UI through the inherited bools, changeableBools,
 * dropdown and element-list tables. Setup maps the library type to an upload usage, wires
 * listeners on the path field, builds the option settings, assigns the select, dependency and
 * add-to-library delegates, and then opens the file picker straight away. The public entry points
 * only forward to those delegates, so Setup has to run first. A file whose category needs
 * importing waits for AddToLibrary, which converts it locally and uploads the result, or sends it
 * to cloud import. Any other file is uploaded as soon as it is picked. Each upload reports
 * progress, completion or removal through the three callbacks passed to Setup, using a
 * ProgressLibraryEntry created for that upload.
 */
namespace Velletra.UI.Content
{
    using Base.Core;
    using Base.Settings;
    using Holo;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using UnityEngine;
    using ZalmeRio.Scripts.Misc;
    using Comm.Content;
    using Comm.Comm.RestApi;
    using EngineConnector;
    using Velletra.EngineConnector;
    using Velletra.Base.ProcessSys;
    using ImportProxy = Velletra.Holo.ImportProxy;
    using ImportObjectSimpleRequest = Velletra.Comm.Comm.RestApi.RestContentCommunication.ImportObjectSimpleRequest;

    public class AddFileMenuBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// The text of this field is the one place the chosen path lives: the pickers write it, and
        /// the listeners and the upload steps read it.
        /// </summary>
        [SerializeField] private VelletraInputField selectedFileInputField;

        /// <summary>
        /// These three delegates are assigned in Setup and capture its local settings; the public
        /// wrapper methods just invoke them.
        /// </summary>
        private Action addDependencies;
        private Action<IContextAccessor> addToLibrary;
        private Action<IContextAccessor> selectFile;
        /// <summary>
        /// Holds the entry of the most recent upload this menu started. Each upload's callbacks
        /// report against the entry created for that upload.
        /// </summary>
        private ProgressLibraryEntry progressEntry;

        /// <summary>
        /// Set from the library type in Setup and used for direct uploads; the local-conversion
        /// path uploads as Generic instead.
        /// </summary>
        private ObjectUsageEnumRest usageToUpload;
        private Setting<bool> advancedOptionsOpen;

        /// <summary>
        /// The member names serve as the dropdown option keys, and the string "YUp" is what sets
        /// the YUp import flag.
        /// </summary>
        private enum FileCoordinateSpace
        {
            YUp,
            ZUp
        }

        /// <summary>
        /// Wraps one dependency path as a list element, so removing the row removes that path from
        /// the dependency list.
        /// </summary>
        private class AddFileMenuDependencyOption : IVelletraElement
        {
            private readonly string dependency;
            private readonly Action removeDependency;

            public AddFileMenuDependencyOption(string dependency, Action removeDependency)
            {
                this.dependency = dependency;
                this.removeDependency = removeDependency;
            }

            public void ElementBuilt(GameObject element)
            {
                // Gives the built row its path and the removal action.
                element.GetComponent<AddFileMenuEntryBindings>().Setup(dependency, this.removeDependency);
            }
        }

        public void Setup(LibraryMenuBindings.LibraryType libraryType, bool useMobileFilePicker, IContextAccessor c, Action<ProgressLibraryEntry> addProgressOb, Action<string, ProgressLibraryEntry> addFileComplete, Action<ProgressLibraryEntry> removeProgressOb)
        {
            // Library types with no case here, such as Materials, upload with the Generic usage.
            switch (libraryType)
            {
                case LibraryMenuBindings.LibraryType.Skyboxes:
                    usageToUpload = ObjectUsageEnumRest.Skybox;
                    break;
                case LibraryMenuBindings.LibraryType.AvatarBodies:
                    usageToUpload = ObjectUsageEnumRest.FullAvatar;
                    break;
                case LibraryMenuBindings.LibraryType.AvatarHands:
                    usageToUpload = ObjectUsageEnumRest.AvatarHand;
                    break;
                case LibraryMenuBindings.LibraryType.ArTrackers:
                    usageToUpload = ObjectUsageEnumRest.ARTracker;
                    break;
                case LibraryMenuBindings.LibraryType.ImageTags:
                    usageToUpload = ObjectUsageEnumRest.ImageMaterial;
                    break;
                case LibraryMenuBindings.LibraryType.ColorMaps:
                    usageToUpload = ObjectUsageEnumRest.ColorMapMaterial;
                    break;
                case LibraryMenuBindings.LibraryType.NormalMaps:
                    usageToUpload = ObjectUsageEnumRest.NormalMapMaterial;
                    break;
                default:
                    usageToUpload = ObjectUsageEnumRest.Generic;
                    break;
            }

            // Shared by both picker callbacks: an empty result before anything was ever chosen
            // means the user cancelled, so the popup is closed. Once a file has been picked, an
            // empty result instead clears the field and goes on to the upload check.
            bool firstTimeOpeningFileBrowser = true;

            //This should only happen if we are playing from editor since we don't open the file browser whenever we want to select a file.
            Setting<bool> importRequired = new Setting<bool>(false);
            // Seeds importRequired from a path already in the field, since the change listener
            // only fires on later edits.
            if (!string.IsNullOrEmpty(selectedFileInputField.text))
            {
                importRequired.Value = CheckIfImportRequired(selectedFileInputField.text);
            }
            // The picker callbacks set the field text and then read importRequired, relying on
            // this listener to have refreshed it from the new path.
            selectedFileInputField.onValueChanged.AddListener((sf) => importRequired.Value = CheckIfImportRequired(sf));

            // Because of the null-conditional call, nothing opens when the device has no gallery
            // or file browser.
            selectFile = (c) =>
            {
                if (useMobileFilePicker)
                {
                    Singletons.DeviceInitManager().Device.PhotoGallery2D?.OpenPhotoGallery2D((filePath) =>
                    {
                        if (firstTimeOpeningFileBrowser && string.IsNullOrEmpty(filePath))
                        {
                            c.Get<IPopupPlacer>().CloseTopPopup();
                        }
                        else
                        {
                            firstTimeOpeningFileBrowser = false;
                            selectedFileInputField.text = filePath;

                            //If we need to create an import processs, we wait for the build button to do this.
                            if (!importRequired.Value)
                            {
                                // A file that needs no import is uploaded immediately. If the
                                // field was emptied, AddFileDirectly stops at its File.Exists
                                // check.
                                AddFileDirectly(c, selectedFileInputField.text, addProgressOb, addFileComplete, removeProgressOb);
                            }
                        }
                    });
                }
                else
                {
                    // This is the default filter. At most one of the checks below matches a
                    // library type and overrides it; for example, AvatarHands opens with the Holo
                    // filter.
                    var supportedTypesOpened = FileSelectionCategoryEnum.SplattableOrImportableFiles;

                    if (libraryType == LibraryMenuBindings.LibraryType.ArTrackers)
                        supportedTypesOpened = FileSelectionCategoryEnum.BasicImages;

                    if (libraryType == LibraryMenuBindings.LibraryType.AvatarBodies ||
                        libraryType == LibraryMenuBindings.LibraryType.AvatarHands)
                        supportedTypesOpened = FileSelectionCategoryEnum.Holo;

                    if (libraryType == LibraryMenuBindings.LibraryType.Materials)
                        supportedTypesOpened = FileSelectionCategoryEnum.Materials;

                    if (libraryType == LibraryMenuBindings.LibraryType.ImageTags ||
                        libraryType == LibraryMenuBindings.LibraryType.Skyboxes ||
                        libraryType == LibraryMenuBindings.LibraryType.ColorMaps ||
                        libraryType == LibraryMenuBindings.LibraryType.NormalMaps)
                        supportedTypesOpened = FileSelectionCategoryEnum.AllImages;

                    Singletons.DeviceInitManager().Device.FileBrowser2D?.OpenFileBrowser2D(supportedTypesOpened, (filePath) =>
                    {
                        if (firstTimeOpeningFileBrowser && string.IsNullOrEmpty(filePath))
                        {
                            c.Get<IPopupPlacer>().CloseTopPopup();
                        }
                        else
                        {
                            firstTimeOpeningFileBrowser = false;
                            selectedFileInputField.text = filePath;

                            //If we need to create an import processs, we wait for the build button to do this.
                            if (!importRequired.Value)
                            {
                                AddFileDirectly(c, selectedFileInputField.text, addProgressOb, addFileComplete, removeProgressOb);
                            }
                        }
                    });
                }
            };

            // Whitespace-only text counts as no file selected.
            var fileSelected = new Setting<bool>();
            selectedFileInputField.onValueChanged.AddListener((sf) => fileSelected.Value = !string.IsNullOrWhiteSpace(sf));

            bools["FileSelected"] = fileSelected;

            // True when the user prefers the cloud importer or the device cannot import locally.
            // AddToLibrary tests the exact opposite condition to choose local conversion.
            bools["UsingCloudImport"] = UserSettings.Instance.UseCloudImporter.Translating((useCloud) => useCloud || !DeviceInfo.Info.HasLocalFileImport);

            // Dependencies:
            var dependencies = new NotifyList<string>();

            // Lets the user pick several dependency files; a path already in the list is skipped,
            // so each path appears at most once.
            addDependencies = () =>
            {
                Singletons.DeviceInitManager().Device.FileBrowser2D?.OpenMultiFileBrowser2D(FileSelectionCategoryEnum.DependencyFiles, filePaths =>
                {
                    foreach (var filePath in filePaths)
                    {
                        if (!dependencies.Contains(filePath)) dependencies.Add(filePath);
                    }
                });
            };

            // Projects each dependency path into a row option. The row's removal action removes
            // that same path, and the translated element list follows the change. The mapper is
            // disposed when this object is destroyed.
            NotifyListTranslator<string, AddFileMenuDependencyOption> mapper =
                new NotifyListTranslator<string, AddFileMenuDependencyOption>(dependencies, dep => new AddFileMenuDependencyOption(dep, () => dependencies.Remove(dep)));


            elementLists["DependencyOptions"] = mapper.Result;

            // Extra Options:
            advancedOptionsOpen = new Setting<bool>(false);
            // One setting is exposed twice: read-only for display and changeable for the toggle
            // button.
            bools["AdvancedOptionsOpened"] = advancedOptionsOpen;
            changeableBools["ToggleAdvancedOptionsOpened"] = advancedOptionsOpen;

            
            // Import options are shown only while the chosen file needs importing.
            bools["ImportOptionsAvailable"] = importRequired;

            // Behaviour Options
            var weldVerts = new Setting<bool>(true);
            var rebuildNormals = new Setting<bool>(true);
            var normalize = new Setting<bool>(true);
            var recenter = new Setting<bool>(true);
            var optimize = new Setting<bool>(true);
            var unifyIdenticalMats = new Setting<bool>(true);
            var highlightScriptedInteractions = new Setting<bool>(true);
            var autoResize = new Setting<bool>(true);
            var autoPlaceOnFloor = new Setting<bool>(true);
            var collapsePivotTransforms = new Setting<bool>(true);

            changeableBools["weldVerts"] = weldVerts;
            changeableBools["rebuildNormals"] = rebuildNormals;
            changeableBools["normalize"] = normalize;
            changeableBools["recenter"] = recenter;
            changeableBools["optimize"] = optimize;
            changeableBools["unifyIdenticalMats"] = unifyIdenticalMats;
            changeableBools["highlightScriptedInteractions"] = highlightScriptedInteractions;
            changeableBools["autoResize"] = autoResize;
            changeableBools["autoPlaceOnFloor"] = autoPlaceOnFloor;
            changeableBools["collapsePivotTransforms"] = collapsePivotTransforms;


            var showInteractionsOptions = new Setting<bool>();
            // Compares the extension case-insensitively, so both "a.SIM" and "a.sim" show the
            // interaction options.
            selectedFileInputField.onValueChanged.AddListener((currSelectedFile) => showInteractionsOptions.Value = Path.GetExtension(currSelectedFile).ToLowerInvariant() == ".sim");
            bools["ShowInteractionsOptions"] = showInteractionsOptions;

            // Setup interaction behavior dropdown options...
            var dropdownOptions = new NotifyList<DropdownOption>
            {
                new DropdownOption(Holo.HoloPreprocessOptions.HoloBehaviours.None.ToString(), "Nothing"),
                new DropdownOption(Holo.HoloPreprocessOptions.HoloBehaviours.Grabbable.ToString(), "Grabbable"),
                new DropdownOption(Holo.HoloPreprocessOptions.HoloBehaviours.Teleportable.ToString(), "Teleportable")
            };

            // Grabbable is preselected; the value goes into the import settings as HoloBehaviour.
            var holoBehaviors = new Setting<Holo.HoloPreprocessOptions.HoloBehaviours>(Holo.HoloPreprocessOptions.HoloBehaviours.Grabbable);

            // Bridges the enum setting to the string values the dropdown works with.
            dropdownValues["BehaviorDropdown"] = holoBehaviors.EnumSettingToStringSetting();
            dropdownItemLists["BehaviorDropdown"] = dropdownOptions;

            // Setup coordinate space dropdown options
            bool YUp = false;

            var coordinateSpaceDropdownOptions = new NotifyList<DropdownOption>
            {
                new DropdownOption(FileCoordinateSpace.ZUp.ToString(), "Z"),
                new DropdownOption(FileCoordinateSpace.YUp.ToString(), "Y")
            };

            // Any value other than exactly "YUp", including this initial "Z", leaves YUp false.
            var dropdownCoordinateSpaceValue = new Setting<string>("Z");

            // Used only for its side effect: each value passed through sets YUp. The returned
            // setting is not kept.
            dropdownCoordinateSpaceValue.Translating(s =>
            {
                if (s == "YUp")
                {
                    YUp = true;
                }
                else
                {
                    YUp = false;
                }
                return s;
            });

            dropdownItemLists["CoordinateSpaceDropdown"] = coordinateSpaceDropdownOptions;
            dropdownValues["CoordinateSpaceDropdown"] = dropdownCoordinateSpaceValue;

            // Add To Library:

            addToLibrary = (c) =>
            {
                //If we don't have a valid file just exit now.
                if (!File.Exists(selectedFileInputField.text))
                {
                    // With no file, nothing is scheduled and none of the progress callbacks fire.
                    DebugOutput.Error(selectedFileInputField.text + " not found.");
                    return;
                }

                // conversionTask stays null unless the local converter runs. entry is captured by
                // the upload lambdas and assigned at the end of this delegate, so each upload's
                // callbacks report against its own entry.
                IProcessTaskHandle<string> conversionTask = null;
                ProgressLibraryEntry entry = null;

                IProcessTaskHandle<string> uploadProcessHandle = null;
                // There are three paths: local conversion followed by upload, cloud import, or a
                // plain upload.
                if (importRequired.Value)
                {
                    // Texture-coordinate generation and left-handed conversion are always on. The
                    // Prevent flags invert the UI toggles, so autoResize on gives PreventAppResize
                    // false.
                    var importSettings = new ImportProxy.ImportSettings
                    {
                        CollapsePivotNodes = collapsePivotTransforms.Value,
                        GenerateMissingTextureCoordinates = true,
                        HighlightScriptedActions = highlightScriptedInteractions.Value,
                        NormalizeMeshes = normalize.Value,
                        OptimizeModel = optimize.Value,
                        PreventAppResize = !autoResize.Value,
                        PreventAppPlaceOnFloor = !autoPlaceOnFloor.Value,
                        RebuildNormals = rebuildNormals.Value,
                        RecenterMeshes = recenter.Value,
                        ToLeftHanded = true,
                        VertexWelding = weldVerts.Value,
                        UnifyIdenticalMaterials = unifyIdenticalMats.Value,
                        HoloBehaviour = holoBehaviors.Value,
                        YUp = YUp
                    };

                    // Local conversion runs only when the cloud importer is off and the device
                    // supports local import.
                    if (!UserSettings.Instance.UseCloudImporter.Value && DeviceInfo.Info.HasLocalFileImport)
                    {
                        // Conversion starts here, and the upload task below waits on its result.
                        conversionTask = Singletons.ModelConverterSystem().ConvertModel(selectedFileInputField.text, importSettings);

                        var uploadAfterConversionTask = new ProcessTask<string>("Upload");
                        uploadAfterConversionTask.Setup(async (pf) =>
                        {
                            try
                            {
                                // A failed conversion surfaces here as an exception and lands in
                                // the catch block.
                                var outputFilePath = await conversionTask.Task;
                                // The permission check applies to the converted output rather than
                                // the picked file. If it fails, the task returns null and neither
                                // completion nor removal is reported.
                                if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(outputFilePath))
                                {
                                    return null;
                                }

                                // Converted models are uploaded as Generic, whatever the library
                                // type.
                                var uploadedAssetId = await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(outputFilePath, Singletons.SessionController().LocalUserId, ObjectUsageEnumRest.Generic, pf);
                                addFileComplete(uploadedAssetId, entry);
                                return uploadedAssetId;
                            }
                            catch (Exception)
                            {
                                // Removes the progress entry, then rethrows so the process handle
                                // still sees the failure.
                                removeProgressOb(entry);
                                throw;
                            }
                        }, new ProgressStep("Upload", "Upload converted " + selectedFileInputField.text));

                        // The handle is taken before execution so the progress entry can track the
                        // task. Execution is queued on the main thread.
                        uploadProcessHandle = uploadAfterConversionTask.GenerateHandle();
                        Singletons.Scheduler().ExecInMainThread(() => uploadAfterConversionTask.Execute(), "Setup");
                    }
                    else
                    {
                        var uploadProcess = new ProcessTask<string>("Upload for Cloud Import");
                        // ToList copies the dependency paths at this moment. The name drops the
                        // folder and extension, so ".../chair.fbx" becomes "chair".
                        var req = new ImportObjectSimpleRequest
                        {
                            localFilename = selectedFileInputField.text,
                            name = Path.GetFileNameWithoutExtension(selectedFileInputField.text),
                            dependentFiles = dependencies.ToList(),
                            importSettings = importSettings
                        };

                        uploadProcess.Setup(async (pf) =>
                        {
                            try
                            {
                                // The cloud import response's _id is reported as the new asset id.
                                var r = await RestCommunicationHelpers.ContentComm.PostRequestObjectImport(req, pf);
                                addFileComplete(r._id, entry);
                                return r._id;
                            }
                            catch (Exception)
                            {
                                removeProgressOb(entry);
                                throw;
                            }
                        }, new ProgressStep("Upload for Import", "Uploading " + selectedFileInputField.text + " for cloud import"));

                        uploadProcessHandle = uploadProcess.GenerateHandle();
                        Singletons.Scheduler().ExecInMainThread(() => uploadProcess.Execute(), "Setup");
                    }
                }
                else
                {
                    //We don't have to do any processing so we just upload the file.
                    var uploadProcess = new ProcessTask<string>("Upload new Content");

                    // The path is copied now, so a later edit of the field cannot change which
                    // file the queued task uploads.
                    var file = selectedFileInputField.text;
                    uploadProcess.Setup(async (pf) =>
                    {
                        try
                        {
                            if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(file))
                            {
                                return null;
                            }

                            var uploadedAssetId = await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(file, Singletons.SessionController().LocalUserId, usageToUpload,
                                pf);
                            addFileComplete(uploadedAssetId, entry);
                            return uploadedAssetId;
                        }
                        catch (Exception)
                        {
                            removeProgressOb(entry);
                            throw;
                        }
                    }, new ProgressStep("Upload File", "Uploading " + selectedFileInputField.text + "."));

                    uploadProcessHandle = uploadProcess.GenerateHandle();
                    Singletons.Scheduler().ExecInMainThread(() => uploadProcess.Execute(), "Setup");
                }

                // The entry keeps the upload handle and the conversion task, which is null unless
                // local conversion ran. It also replaces the shared progressEntry.
                progressEntry = entry = new ProgressLibraryEntry(uploadProcessHandle, conversionTask, selectedFileInputField.text);
                // The entry is announced after the task has been queued.
                addProgressOb(progressEntry);
            };

            //Subscribe to any locations this object may live, so it can clean itself up when the containing popup gets destroyed...
            this.ExecOnDestroy(() =>
            {
                //Make sure we dispose all data:
                mapper.Dispose();
            });

            // Just do this to kick off the whole process befores there is a graphical interface
            selectFile(c);
        }

        /// <summary>
        /// These UI entry points only invoke the delegates that Setup assigned.
        /// </summary>
        public void AddDependencies() => addDependencies();
        public void SelectFile(VelletraPointerEvent cpe) => selectFile(cpe.Context);
        public void AddToLibrary(VelletraPointerEvent cpe) => addToLibrary(cpe.Context);

        /// <summary>
        /// A file needs import processing when its category is Importable or Oem. Every other
        /// category is uploaded as it is.
        /// </summary>
        private static bool CheckIfImportRequired(string sf) => SupportedFileTypes.GetFileCategory(sf) == SupportedFileTypes.FileTypeCategoryEnum.Importable || SupportedFileTypes.GetFileCategory(sf) == SupportedFileTypes.FileTypeCategoryEnum.Oem;

        //Out-of-UI method for adding file directly to server, if you already know the name or have it from a previous location
        public void AddFileDirectly(IContextAccessor c, string file, Action<ProgressLibraryEntry> addProgressOb, Action<string, ProgressLibraryEntry> addFileComplete, Action<ProgressLibraryEntry> removeProgressOb)
        {
            //If we don't have a valid file just exit now.
            if (!File.Exists(file))
            {
                // A missing file is only logged: no process is created and no callback runs.
                DebugOutput.Error(file + " not found.");
                return;
            }

            IProcessTaskHandle<string> uploadProcessHandle = null;
            // As in addToLibrary, entry is assigned after the task is queued, and the lambda reads
            // the captured variable when it runs.
            ProgressLibraryEntry entry = null;
            var uploadProcess = new ProcessTask<string>("Upload new Content");

            uploadProcess.Setup(async (pf) =>
            {
                try
                {

                    if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(file))
                    {
                        return null;
                    }

                    // Uploads with the usage that Setup derived from the library type.
                    var uploadedAssetId = await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(file, Singletons.SessionController().LocalUserId, usageToUpload, pf);
                    addFileComplete(uploadedAssetId, entry);
                    return uploadedAssetId;
                }
                catch (Exception)
                {
                    removeProgressOb(entry);
                    throw;
                }
            }, new ProgressStep("Upload File", "Uploading " + file + "."));

            uploadProcessHandle = uploadProcess.GenerateHandle();
            // Queued on the main thread under its own label.
            Singletons.Scheduler().ExecInMainThread(() => uploadProcess.Execute(), "AddFileDirectly");

            // Replaces the shared progressEntry; this upload still reports its result against
            // its own entry.
            progressEntry = entry = new ProgressLibraryEntry(uploadProcessHandle, null, file);
            addProgressOb(progressEntry);
        }
    }
}
