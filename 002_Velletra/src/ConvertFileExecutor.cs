/*
 * Turns a local file into an uploaded content object and returns its id. Files are converted
 * locally and then uploaded when the cloud importer setting is off and the device supports local
 * import; otherwise the raw file and its dependencies go to the cloud import endpoint. Each path
 * wraps its work in a ProcessTask, takes its handle, and queues Execute on the main thread. The
 * method then awaits that handle's Task for the resulting id.
 */
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using Velletra.Holo.ImportProxy;
using System.Collections.Generic;
using UnityEngine;

public static class ConvertFileExecutor
{
    public static async System.Threading.Tasks.Task<string> ConvertAndUploadFile(string file, ImportSettings settings, List<string> dependencies = null)
    {
        IProcessTaskHandle<string> uploadProcessHandle;

        if (!UserSettings.Instance.UseCloudImporter.Value && DeviceInfo.Info.HasLocalFileImport)
        {
            //Local conversion
            var conversionHandle = Singletons.ModelConverterSystem().ConvertModel(file, settings);

            var uploadProcess = new ProcessTask<string>("Upload");

            // Runs inside the scheduled task: it waits for local conversion, checks upload
            // permission on the source file, then uploads the converted output. If the check fails
            // it yields a null id.
            uploadProcess.Setup(async pf =>
            {
                string convertedLoc = await conversionHandle.Task;

                if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(file))
                    return null;

                var id = await ServerContentSystem.Instance.ContentManager.UploadPotentiallyNewObject(convertedLoc,
                Singletons.SessionController().LocalUserId, ObjectUsageEnumRest.Render, pf, null);

                return id;

            }, new ProgressStep("Upload", "Upload converted " + file));

            // The handle is taken before Execute is queued, and its Task is what the method awaits
            // at the end.
            uploadProcessHandle = uploadProcess.GenerateHandle();

            Singletons.Scheduler().ExecInMainThreadAsync(() => uploadProcess.Execute(), "ConvertAndUploadFile");
        }
        else
        {
            //Cloud Conversion
            var uploadProcess = new ProcessTask<string>("Upload for Cloud Import");
            var req = new RestContentCommunication.ImportObjectSimpleRequest();
            req.localFilename = file;
            req.name = System.IO.Path.GetFileNameWithoutExtension(file);
            // A null dependency list becomes empty, so the request always carries a list.
            req.dependentFiles = dependencies ?? new List<string>();
            req.importSettings = settings;

            uploadProcess.Setup(async pf =>
            {
                var metadata = await ZalmeRio.Scripts.Misc.RestCommunicationHelpers.ContentComm.PostRequestObjectImport(req, pf);
                // The id from the returned import metadata is the task's result.
                return metadata._id;

            }, new ProgressStep("Upload for Import", "Uploading " + file + " for cloud import"));

            uploadProcessHandle = uploadProcess.GenerateHandle();
            Singletons.Scheduler().ExecInMainThreadAsync(() => uploadProcess.Execute(), "ConvertAndUploadFile");
        }

        return await uploadProcessHandle.Task;
    }
}
