/*
 * Drives the insert dropdown in the top ribbon. Awake publishes flags, texts and a quick-access
 * list for the menu. The flags come from guest state, VR detection, client policies and device
 * capabilities. The quick-access list filters library objects twice, sorts them by Id and wraps
 * each one for an entry element. Menu handlers add files through the Add File popup, spawn empty
 * whiteboards, streamboards or usersboards, and capture images. Captured or chosen files become
 * splattables; InsertFromLibrary and AsyncCapture hand them to SplatterMode so the user can place
 * them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Velletra.Base;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.UI.Content.Capture_Menu;
using UnityEngine;

namespace Velletra.UI.Content.TopRibbon
{
    public class InsertDropdownBindings : MenuBindingsAttachment
    {
        /// <summary>
        /// Carries one data object to the element built for it, so each quick-access entry gets set
        /// up with its own object.
        /// </summary>
        private class InsertDropdownOptionBinding : IVelletraElement
        {
            private INotifyDataObject ob;
            public InsertDropdownOptionBinding(INotifyDataObject ob)
            {
                this.ob = ob;
            }

            /// <summary>
            /// Expects the built prefab to carry an InsertDropdownQuickAccessEntry component.
            /// </summary>
            public void ElementBuilt(GameObject element)
            {
                element.GetComponent<InsertDropdownQuickAccessEntry>().Setup(ob);
            }
        }

        /// <summary>
        /// Set at the end of Awake: true when not in VR and the device has a 2D photo gallery;
        /// AddStandardFile uses it to choose the mobile file picker.
        /// </summary>
        private bool isMobile;
        private bool canAddContent;

        private void Awake()
        {
            // A missing connected user counts as not a guest.
            bools["IsGuest"] = Singletons.NotifyController().Notify.UsersSystem.ConnectedUser.Translating(u => u?.IsGuest ?? false);

            // VR is detected from the nearest parent Canvas rendering in world space.
            var isVr = Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<Canvas>(gameObject).renderMode == RenderMode.WorldSpace;

            bools["IsVr"] = new Setting<bool>(isVr);

            var addToLibPolicy = RoleAndPermissionHelpers.EvaluateClientPolicy("content:addDataToLibrary");
            // Policy evaluators are disposed together with this component, as are the filters
            // below.
            addToLibPolicy.DisposeOnDestroy(this);

            var uploadImagePolicy = RoleAndPermissionHelpers.EvaluateClientPolicy("content:uploadFileType:image");
            uploadImagePolicy.DisposeOnDestroy(this);

            // Adding files needs both a non-VR canvas and the addDataToLibrary policy.
            bools["CanAddFiles"] = new Setting<bool>(!isVr).AndSetting(addToLibPolicy.LiveValue);

            bools["CanSpawnStreamboard"] = new Setting<bool>(DeviceInfo.Info.HasStreamSources);

            // First pass keeps only non-null objects whose Usage is Undefined; a null Usage fails
            // the test.
            var allLibObs = new NotifyDictionaryFilterer<string, INotifyDataObject>(Singletons.GlobalDataContainer().Get<NotifyDataContainer>().AllObjects, (id, indo) =>
            {
                if (indo == null)
                    return false;

                // Only objects without a special usage are offered here
                return indo.Usage?.Value == ObjectUsageEnum.Undefined;
            });
            allLibObs.DisposeOnDestroy(this);

            // Only allow velletra content if the user has 'showDefaultServerContent' policy
            var hasVelletraContent = RoleAndPermissionHelpers.EvaluateClientPolicy("content:showDefaultServerContent");
            hasVelletraContent.DisposeOnDestroy(this);

            // Re-evaluated whenever the hooked ConnectedMember or its QuickAccess setting changes.
            // VelletraContent members are dropped when the showDefaultServerContent policy is off.
            var viableLibObs = new NotifyDictionaryFiltererDynamic<string, INotifyDataObject>(allLibObs.Result, (id, ndo) =>
            {
                if (!hasVelletraContent.LiveValue.Value)
                    if (ndo.ConnectedMember.Value?.EntityType == ObjectMemberEntityType.VelletraContent)
                        return false;

                // An object needs a connected member with QuickAccess set to true; a null member
                // or flag excludes it.
                return ndo.ConnectedMember.Value?.QuickAccess?.Value == true;
            }, (id, ndo, hook) => new IDisposable[]
            {
                ndo.ConnectedMember.Hook(hook),
                ndo.ConnectedMember.Value?.QuickAccess?.Hook(hook)
            });
            viableLibObs.DisposeOnDestroy(this);

            // Turns the filtered dictionary into a list ordered by object Id using string.Compare.
            var mapSet = new NotifyDictionaryListMapper<string, INotifyDataObject, INotifyDataObject>(viableLibObs.Result, (str, indo) => indo, (a, b) => string.Compare(a.Id, b.Id));

            var translated = new NotifyListTranslator<INotifyDataObject, InsertDropdownOptionBinding>(mapSet.Result, indo => new InsertDropdownOptionBinding(indo));

            elementLists["DefaultObjects"] = translated.Result;

            // True as soon as the sorted list holds at least one object.
            bools["HasQuickAccessObjects"] = mapSet.Result.CountSetting.Translating(c => c > 0);

            // Capture needs a capturer, must be outside AR mode, and needs both the library and
            // the image-upload policies.
            bools["CanSpawnCapture"] = new Setting<bool>(Singletons.DeviceInitManager().Device.Capturer != null)
                .AndSetting(Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Inverse())
                .AndSetting(addToLibPolicy.LiveValue)
                .AndSetting(uploadImagePolicy.LiveValue);

            // A device without a camera resource manager is treated as having a camera available.
            var cameraAvailable = Singletons.DeviceInitManager().Device.CameraResourceManager?.CameraAvailable ?? new Setting<bool>(true);
            var hasSingleCaptureer = new Setting<bool>(Singletons.DeviceInitManager().Device.Capturer is ISingleCapturer);

            bools["CaptureEnabled"] = cameraAvailable;
            bools["CaptureIsPhoto"] = hasSingleCaptureer;

            // A single capturer takes a photo; any other case is labelled as a window screenshot.
            strings["CaptureText"] = hasSingleCaptureer.Translating(c => c ? "Take Photo" : "Window Screenshot");
            
            isMobile = !isVr && Singletons.DeviceInitManager().Device.PhotoGallery2D != null;
            strings["AddFilesText"] = new Setting<string>(isMobile ? "Photo..." : "File...");
        }

        /// <summary>
        /// Desktop takes precedence over mobile; on a context that is neither desktop nor mobile,
        /// the call does nothing.
        /// </summary>
        public void AddStandardFile(VelletraPointerEvent ev)
        {
            if (ev.Context.IsDesktop())
            {
                AddFiles(ev, false);
                return;
            }

            if (isMobile)
            {
                AddFiles(ev, true);
                return;
            }
        }

        private void AddFiles(VelletraPointerEvent ev, bool mobileFilePicker)
        {
            // Only the first Setup callback acts: it closes the Add File popup and starts
            // placement of the finished entry. The other two callbacks are empty.
            ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Add File Menu"), true, true, go =>
            {
                go.GetComponent<AddFileMenuBindings>().Setup(LibraryMenuBindings.LibraryType.AllObjects, mobileFilePicker, ev.Context, progEntry =>
                {
                    ev.Context.Get<IPopupPlacer>().CloseTopPopup();
                    InsertFromLibrary(ev.Context, new List<ILibraryEntry> { progEntry }, false, false, false);
                }, (id, progEntry) =>
                {
                    
                }, progEntry =>
                {
                    
                });
            });
        }

        /// <summary>
        /// Each entry is turned into a splattable according to its concrete type, and types not
        /// matched are skipped. Library objects that fail ValidateDuplicateObjects are also left
        /// out, so the list can end up empty.
        /// </summary>
        private static void InsertFromLibrary(IContextAccessor c, List<ILibraryEntry> entriesToInsert, bool atOrigin, bool asTag, bool asTracker)
        {
            var splatObjects = new List<ISplattable>();

            foreach (var entry in entriesToInsert)
            {
                switch (entry)
                {
                    case ProgressLibraryEntry progEntry:
                        {
                            var splatter = new UploadingContentSplattable(progEntry.FilePath, progEntry.UploadTask,
                                progEntry.ConversionTask, progEntry.Progress, asTracker, asTag, false);
                        
                            splatObjects.Add(splatter);
                            break;
                        }
                    case NotifyDataLibraryEntry ndoEntry:
                        {
                            if(HelperFunctions.ValidateDuplicateObjects(ndoEntry.Ob))
                            {
                                var splatter = new RemoteContentSplattable(ndoEntry.Ob, ndoEntry.Name.Value, asTracker, asTag);

                                splatObjects.Add(splatter);
                            }
                            break;
                        }
                    case DefaultLibraryEntry defaultEntry:
                        {
                            splatObjects.Add(new BoardsWithNoContentSplattable(defaultEntry.ObType));
                            break;
                        }
                }
            }

            // If we have stuff to insert
            if (splatObjects.Count > 0)
            {
                // With atOrigin, everything is splatted in one call at zero vectors with unit
                // scale; exceptions are logged and do not propagate.
                if (atOrigin)
                {
                    Singletons.Scheduler().ExecInMainThreadTask(async () =>
                    {
                        try { await SplatterMethod.DoSplatAt(splatObjects, Vector3.zero, Vector3.zero, Vector3.one); }
                        catch (Exception e) { DebugOutput.Error($"Error while inserting from library at origin: {e}"); }
                    }, nameof(InsertFromLibrary));
                }
                else
                {
                    // The first splattable becomes the active target and the rest are queued. For
                    // three entries, one is active, two are queued and the count passed is 3.
                    var firstSplat = splatObjects.First();
                    splatObjects.RemoveAt(0);

                    c.Get<ModeController>().SetTransientMode(new SplatterMode(firstSplat, splatObjects, splatObjects.Count + 1));
                }
            }
            

            // In VR the menu popups stay open.
            if (!c.IsVr())
            {
                // Exit menu in 2d
                c.Get<IPopupPlacer>().CloseAllPopups();
            }
        }

        public void Whiteboard(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;

            // Magic Leap devices get half-size whiteboards through SizeScalar 0.5.
            var boardSizeData = new BoardSizeDataLive();

            // create a new whiteboard with some settings:
            if (Singletons.DeviceInitManager().CurrentDevice.IsMagicLeap())
            {
                //reduce whiteboard size for MagicLeap:
                boardSizeData.SizeScalar = .5f;
            }

            ContentTypeWhiteboard whiteboardContentType = new ContentTypeWhiteboard { SizeData = boardSizeData };


            FileSelection.SpawnButtonObject(new BoardsWithNoContentSplattable(whiteboardContentType), context);
        }

        public void Streamboard(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;

            // While the local presentation stream is active, the board is bound to the local
            // user's connection id and user id; otherwise both are empty strings. A break in the
            // null-conditional chain yields null instead.
            string streamersConnectionId = Singletons.SessionController().LocalCommUser.Value.PresentationStreamActive.Value
                ? Singletons.SessionController()?.UsersController?.LocalUser?.Value?.User?.ConnectionId
                : "";

            var streamersId = Singletons.SessionController().LocalCommUser.Value.PresentationStreamActive.Value
                ? Singletons.SessionController()?.UsersController?.LocalUser?.Value?.User?.Id
                : "";

            ContentTypeStreamboard streamboardContentType = new(streamersConnectionId, streamersId);

            FileSelection.SpawnButtonObject(new BoardsWithNoContentSplattable(streamboardContentType), context);
        }

        public void Usersboard(VelletraPointerEvent pointerEvent)
        {
            var context = pointerEvent.Context;

            var usersboardContentType = new ContentTypeUsersboard();

            FileSelection.SpawnButtonObject(new BoardsWithNoContentSplattable(usersboardContentType), context);
        }

        public void Capture(VelletraPointerEvent pointerEvent)
        {
            AsyncCapture(pointerEvent);
        }

        /// <summary>
        /// async void, so errors only surface through the catch in the single-capture branch. A
        /// multi capturer opens the Capture Menu instead, and its callback uploads the chosen file.
        /// </summary>
        public async void AsyncCapture(VelletraPointerEvent ev)
        {
            var cap = Singletons.DeviceInitManager().Device.Capturer;
            if (cap is ISingleCapturer single)
            {
                try 
                {
                    var file = await single.Capture();

                    var uploadingEntry = UploadContent(file);

                    // A single uploaded file means no queued splats and a count of 1.
                    ev.Context.Get<ModeController>().SetTransientMode(new SplatterMode(uploadingEntry, null, 1));
                    ev.Context.Get<IPopupPlacer>().CloseAllPopups();
                }
                catch(Exception e) { DebugOutput.Error($"Error in AsyncCapture: {e}"); }
            }
            else if (cap is IMultiCapturer multi)
            {
                ev.Context.Get<IPopupPlacer>().CreatePopup(Singletons.UiPrefabLookup().GetUiPrefabByName("Capture Menu"), true, true, obj =>
                {
                    obj.GetComponent<CaptureMenuBindings>().Setup(multi, file =>
                    {
                        var uploadingEntry = UploadContent(file);
                        ev.Context.Get<ModeController>().SetTransientMode(new SplatterMode(uploadingEntry, null, 1));
                        ev.Context.Get<IPopupPlacer>().CloseAllPopups();
                    });
                });
            }
        }

        /// <summary>
        /// Returns at once with a splattable that follows the upload's progress while the upload
        /// runs.
        /// </summary>
        private ISplattable UploadContent(string selectedFile)
        {
            ProcessTask<string> uploadProcess = new ProcessTask<string>("Upload new Content");
            uploadProcess.Setup(async pf =>
                    {
                        // If the file-type permission check fails, the task finishes with a null
                        // result and nothing is uploaded.
                        if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(selectedFile))
                        {
                            return null;
                        }
                        else
                        {
                            return await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(
                                selectedFile,
                                Singletons.SessionController().LocalUserId, 
                                ObjectUsageEnumRest.Undefined, pf);
                        }

                    },
                new ProgressStep("Upload File", $"Uploading {selectedFile}.")
                );

            // Launch the upload
            var uploadHandle = uploadProcess.GenerateHandle();
            // The handle is generated before Execute is scheduled, so the returned splattable
            // tracks this run.
            Singletons.Scheduler().ExecInMainThread(() =>
            {
                uploadProcess.Execute();
            }, nameof(UploadContent));

            // Progress snapshots are sampled with callInterval 0.01 and mapped to a PROGRESS-mode
            // ProgressObject holding the overall progress.
            var progressSetting = uploadHandle.Progress.ProgressSnapshotSetting(callInterval: 0.01f).Translating(p => new ProgressObject(ProgressObject.ProgressMode.PROGRESS, p.overallProgress));

            // No conversion task is passed for direct uploads.
            return new UploadingContentSplattable(selectedFile, uploadHandle, null, progressSetting, false, false, false);
        }
    }
}
