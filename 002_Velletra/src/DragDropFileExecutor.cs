/*
 * Handles files dropped onto the desktop scene, placing each one where the pointer last hit an
 * object. After permission and file-type checks, it looks for an existing library object with the
 * same filename and matching content hash. It then posts a transient placeholder (progress
 * content, name and camera-facing transform) under one batch. If no match exists, it converts or
 * uploads the file and waits for the library object. On success it swaps in the real content type
 * and a fitted transform and completes the ops; on failure it cancels them and shows a dialog.
 */
using ZalmeRio.Scripts.Misc;
using B83.Win32;
using Velletra.Base;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using static Velletra.Comm.Comm.LiveTypes.Operation.Types;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.Holo;
using Velletra.Holo.ImportProxy;
using Velletra.UI.Content;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;


public static class DragDropFileExecutor
{
    public static void DragAndDropFile(List<string> files, POINT p)
    {
        // Each HandleFile is async void, so this loop moves on once a file reaches its first
        // await, and the files proceed concurrently.
        foreach (var file in files)
        {
            DragDropSingleFile(file);
        }
    }

    public static void DragDropSingleFile(string file)
    {
        var pointingState = Singletons.DesktopScenePointerContext().Get<ModeInteractor>().LastPointingState;

        // The hit position is kept only when the pointer ray struck an object; otherwise the file
        // is placed at the origin.
        var pos = pointingState?.HitPos ?? Vector3.zero;

        if (pointingState.ObjectRaycastedTo == null)
            pos = Vector3.zero;

        HandleFile(file, pos, pointingState);
    }

    /// <summary>
    /// Checks run in order (room insert policy, client library policy, file extension permission),
    /// and the first refusal logs and returns before anything is posted.
    /// </summary>
    private static async void HandleFile(string file, Vector3 pos, PointingState ps)
    {
        if (!RoleAndPermissionHelpers.QuickEvaluateRoomPolicy("space:insertObjects"))
        {
            Debug.Log("You don't have permission to insert files in this Space.");
            return;
        }

        if (!RoleAndPermissionHelpers.QuickEvaluateClientPolicy("content:addDataToLibrary"))
        {
            Debug.Log("You don't have permission to upload new data.");
            return;
        }

        if (!HelperFunctions.CheckFileTypeUploadPermissions(file))
        {
            Debug.Log("You don't have permission to upload extensions of type " + Path.GetExtension(file));
            return;
        }


        // Awaited so the object info is being listened to before the search below reads
        // ObjectsInfo.
        await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningAllAsync();

        // Declared outside the lambda so the file's MD5 is computed at most once, however many
        // candidates reach a hash comparison.
        string md5   = null;

        // A library object matches when its filename equals the dropped file's name and either its
        // primary asset has the same byte length and MD5, or its import source records the same
        // primary-file MD5. With no match, the pair's Value is null.
        var existingLibObj = Singletons.NotifyController().Notify.ObjectsSystem.ObjectsInfo.FirstOrDefault(kvp =>
            {
                var e = kvp.Value.Assets.FirstOrDefault(a => a.Value is ObjectAssetIdentifier asId && asId.assetCategory == ObjectAssetCategoryEnum.primary);

                if (kvp.Value.Filename != Path.GetFileName(file)) return false;

                // The cheap length comparison gates the MD5 check, so the file is hashed only when
                // the sizes agree.
                if (e.Value != null && e.Value.length == new FileInfo(file).Length)
                {
                    md5 ??= ContentHash.Md5ForFile(file);

                    if (e.Value.md5Hash == md5)
                        return true;

                }

                // This also covers objects that were created from an import source, whose primary
                // asset need not have the same size and hash as the source file.
                if (kvp.Value.ImportSource.Value != null)
                {
                    md5 ??= ContentHash.Md5ForFile(file);

                    if (kvp.Value.ImportSource.Value.PrimaryFileMd5Hash == md5)
                        return true;
                }

                return false;
            });

        // Unsupported types stop here, before any placeholder op is posted.
        if (!SupportedFileTypes.IsTypeSupported(file))
        {
            DialogHelper.Create.OkMessage(
                Singletons.DesktopScenePointerContext(),
                "export",
                "Cannot Upload File",
                $"Failed to upload {file}.\nVelletra does not support {Path.GetExtension(file)} files.", 0);

            return;
        }

        var containerId = PropertyDefs.ObjectsContainer.Push(Singletons.SessionController().GetConn().CreateNewUniqueObjectId());

        // One batch id groups the create, name and transform ops so they belong to a single
        // change.
        string batch = Guid.NewGuid().ToString();

        //Placeholder object showing upload progress until the content is ready.
        var op = new OpCreateObjectLive(null, containerId, Singletons.NotifyController().Notify.LocalUserId.Value, new ContentTypeProgress(
            new ProgressObject(new ProgressUpdate("Uploading " + Path.GetFileName(file) + "...", 0))))
        {
            ExecBatch = batch,
            ExecMode = OperationExecutionModeEnum.Transient,
        };

        var filename = Path.GetFileNameWithoutExtension(file);

        var nameOp = PropertyOperationHelpers.BuildStringPropertyOp(containerId.Push("name"), new StringPropertyValue()
        {
            Constant = filename ?? ""
        }, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);

        nameOp.ExecBatch = batch;
        nameOp.ExecMode = OperationExecutionModeEnum.Transient;

        // The drop camera comes first, then the spectator's main camera; with neither, the
        // rotation stays zero.
        var cameraTransform = ps.InputCamera?.transform;

        if (cameraTransform == null)
            cameraTransform = Singletons.DeviceInitManager().Device.Spectator?.mainCamera?.transform;

        var rotToUse = Vector3.zero;

        // Adds 180 to every axis of the camera's Euler angles (a yaw of 30 becomes 210) before
        // ConstrainRot and the rounding below.
        if (cameraTransform != null)
            rotToUse = SessionActions.ConstrainRot(cameraTransform.transform.eulerAngles + new Vector3(180, 180, 180));

        //Round to closest 90 degrees
        rotToUse.x = Velletra.EngineConnector.HelperFunctions.RoundToNearestValue(rotToUse.x, 90);
        rotToUse.y = Velletra.EngineConnector.HelperFunctions.RoundToNearestValue(rotToUse.y, 90);
        rotToUse.z = Velletra.EngineConnector.HelperFunctions.RoundToNearestValue(rotToUse.z, 90);

        var transId = containerId.Push("transform");
        // The placeholder sits at the drop point with unit scale until the real size is known.
        var tSet = PropertyOperationHelpers.BuildTransformSet(pos.ToFloat3().ToPb(), rotToUse.ToFloat3().ToPb(), Float3.Ones.ToPb());
        var tOp = PropertyOperationHelpers.BuildTransformPropertyOp(transId, tSet, WellKnownAssignmentIds.UserInitialized, WellKnownAssignmentIds.UserInitializedPriority);
        tOp.ExecBatch = batch;
        tOp.ExecMode = OperationExecutionModeEnum.Transient;

        var createOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
        var nameOperation = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(nameOp);
        var transOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(tOp);

        // Posted as transient so the progress placeholder shows while the upload runs; the same op
        // objects are completed or cancelled below.
        createOp.PostAsTransient();
        nameOperation.PostAsTransient();
        transOp.PostAsTransient();

        //Reuse a matching library object where possible, otherwise convert or upload the file.
        var addedObj = existingLibObj.Value;

        if (addedObj == null)
        {
            try
            {
                // Images and models go through conversion, while any other supported category is
                // uploaded as is.
                if(SupportedFileTypes.GetFileCategory(file) == SupportedFileTypes.FileTypeCategoryEnum.Image || 
                    SupportedFileTypes.GetFileCategory(file) == SupportedFileTypes.FileTypeCategoryEnum.Model)
                {
                    addedObj = await ConvertOb(file);
                }
                else
                {
                    addedObj = await UploadOb(file);
                }
            }
            catch (Exception ex)
            {
                // A thrown upload or conversion leaves addedObj null, so it fails as a refused one does.
                DebugOutput.Error($"Error in DragDropFileExecutor.HandleFile upload: {ex}");
            }
        }

        //Cancel the placeholder ops if the upload failed or threw.
        if (addedObj == null)
        {
            // All three placeholder ops are cancelled together so no partial object remains.
            createOp.Cancel();
            nameOperation.Cancel();
            transOp.Cancel();

            DialogHelper.Create.OkMessage(
                Singletons.DesktopScenePointerContext(),
                "export",
                "Failed To Upload File",
                $"Failed to upload {file}.", 0);

            return;
        }

        // Gets a uniform minimum scale and a vertical offset for the loaded object; with up = 0.5,
        // a drop at (1, 0, 2) ends at (1, 0.5, 2).
        SplatObjectMode.CalculateConstraints(addedObj, out var minSize, out var up);

        var setMiniScale = new Float3(minSize, minSize, minSize);

        pos += new Vector3(0, up, 0);

        var tSetFinal = PropertyOperationHelpers.BuildTransformSet(pos.ToFloat3().ToPb(), rotToUse.ToFloat3().ToPb(), setMiniScale.ToPb());
        (tOp.Assignment as TransformPropertyAssignmentLive).SetGeneratorPb = tSetFinal;
        // Swaps the progress content for the library object's id before the create op is
        // completed.
        op.ObjectType = new ContentTypeId(addedObj.Id);
        createOp.PostAndComplete();
        nameOperation.PostAndComplete();
        transOp.PostAndComplete();

    }

    private static async Task<INotifyDataObject> ConvertOb(string file)
    {
        // Uses default import settings and no dependency files.
        var objId = await ConvertFileExecutor.ConvertAndUploadFile(file, new ImportSettings());

        // A null or empty id counts as failure, and HandleFile then cancels the placeholder.
        if (string.IsNullOrEmpty(objId))
        {
            DebugOutput.Info("Failed to upload file " + file);
            return null;
        }

        //Retrieve the full object, which we'll need to compute a default scale.
        return await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(objId);
    }

    private static async Task<INotifyDataObject> UploadOb(string file)
    {

        // Sends the file without conversion, for categories other than image or model.
        var objId = await UploadAsObject(file);

        if (string.IsNullOrEmpty(objId))
        {
            DebugOutput.Info("Failed to upload file " + file);
            return null;
        }

        return await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(objId);

    }

    private static async Task<string> UploadAsObject(string file)
    {
        var uploadProcess = new ProcessTask<string>("Upload new Content");

        // The permission check runs inside the task, and a refusal yields a null id instead of
        // throwing.
        uploadProcess.Setup(async pf =>
        {
            try
            {
				if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(file))
					return null;
				
				var id = await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(file,
            Singletons.SessionController().LocalUserId, ObjectUsageEnumRest.Render, pf, null);

        
            return id;
            }
            catch (Exception ex)
            {

                DebugOutput.Error($"Error in DragDropFileExecutor.UploadAsObject upload: {ex}");
                // The exception is logged and rethrown rather than swallowed.
                throw;
            }

        }, new ProgressStep("Upload File", "Uploading " + file + "."));

        var handle = uploadProcess.GenerateHandle();

        // As in ConvertFileExecutor, the handle is taken first and Execute is queued on the main
        // thread, and the method returns what that handle's Task yields.
        Singletons.Scheduler().ExecInMainThread(() => uploadProcess.Execute(), "UploadAsObject");

        return await handle.Task;
    }
}
