using System;
using System.Linq;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.ProcessSys;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.Holo.Exchange;
using Velletra.Holo.ImportProxy;
using UnityEngine;
using Application = UnityEngine.Application;

/// <summary>
/// Standard top level process to convert a model file into a holo file.
/// </summary>
public class ModelConverterSystem
{
    /// <summary>
    /// The pipeline for the ModelConverter.
    /// </summary>
    public IProcessPipeline<string> ModelConversionPipeline => modelConversionPipeline;
    
    /// <summary>
    /// Two tasks may run at once, so at most two conversions execute concurrently.
    /// </summary>
    private ProcessPipeline<string> modelConversionPipeline = new ProcessPipeline<string>(2, true, "ModelConverterSystem");

    public ModelConverterSystem()
    {
        modelConversionPipeline.BeginIssuing();
    }
    
    /// <summary>
    /// Kicks off the model conversion process.
    ///  - Identify file type and determine importer path from Server
    ///  - Download importer executable (if needed/outdated)
    ///  - Kick off importer process
    /// This process joins the importer pipeline, with interleaved availability, so two files can be converted at the
    ///  same time, when cores allow.
    /// </summary>
    public IProcessTaskHandle<string> ConvertModel(string filePath)
    {
        Debug.Log($"Queueing conversion {filePath}");
        var settings = new ImportSettings()
        {
            VertexWelding = true,
            OptimizeModel = true,
            RebuildNormals = true
        };

        return ConvertModel(filePath, settings);
    }
    
    /// <summary>
    /// Kicks off the model conversion process.
    ///  - Identify file type and determine importer path from Server
    ///  - Download importer executable (if needed/outdated)
    ///  - Kick off importer process
    /// This process joins the importer pipeline, with interleaved availability, so two files can be converted at the
    ///  same time, when cores allow.
    /// </summary>
    public IProcessTaskHandle<string> ConvertModel(string filePath, ImportSettings importSettings)
    {
        // The output sits next to the source with the extension swapped, for example
        // "C:/in/chair.fbx" becomes "C:/in/chair.holo".
        var destination = System.IO.Path.ChangeExtension(filePath, ".holo");
        var t = new ProcessTask<string>("ConvertModel");
        t.Setup(pf => HandleRequest(filePath, destination, importSettings, pf), new ProgressStep("Model Conversion", $"Convert {filePath} to Holo"));
        modelConversionPipeline.Enqueue(t);
        return t.GenerateHandle();
    }
    
    public IProcessTaskHandle<string> ConvertImagesIntoTextureHolo(string[] filePaths)
    {
        // Null or empty input returns a null handle rather than a task, so callers must check for
        // null.
        if (filePaths == null || filePaths.Length == 0)
        {
            return null;
        }
        
        // All images are written into one holo named after the first path.
        var destination = System.IO.Path.ChangeExtension(filePaths[0], ".holo");
        var t = new ProcessTask<string>("ConvertImagesIntoTextureHolo");
        t.Setup(pf => HandleRequest(filePaths, destination, new ImportSettings(), pf), new ProgressStep("Textures Conversion", $"Convert {filePaths.Length} images to Holo Textures"));
        modelConversionPipeline.Enqueue(t);
        return t.GenerateHandle();
    }

    /// <summary>
    /// Acquire importer, execute import, return proc
    /// </summary>
    protected Task<string> HandleRequest(string filePath, string destinationPath, ImportSettings settings, IProcessFeedback pf = null)
    {
        return HandleRequest(new[]{filePath}, destinationPath, settings, pf);
    }

    /// <summary>
    /// Acquire importer, execute import, return proc
    /// </summary>
    protected async Task<string> HandleRequest(string[] filePaths, string destinationPath, ImportSettings settings, IProcessFeedback pf = null)
    {
        //Calculate progress stack for sharing importer deployment and local logic. If the importer must be downloaded
        //  we should put 50% of time in that first step.
        var progAfterDownload = 0f;
        // Checked before the importer lookup and any download so a cancelled task does no network
        // work.
        pf?.CancelToken.ThrowIfCancellationRequested();

        // Only the first file decides the importer and, further down, the accepted category for
        // the whole batch.
        var whichImporter = ImporterHelper.ChooseImporterForFile(filePaths[0]);

        var product = Singletons.NotifyController().Notify.AllProducts.FirstOrDefault(p =>
        {
            return whichImporter switch
            {
                ImporterHelper.ImporterSelectionEnum.Primary => p.ProductId == "importer",
                ImporterHelper.ImporterSelectionEnum.Secondary => p.ProductId == "importer-secondary",
                _ => false
            };
        });
        
        // A null path means no usable local importer, which triggers the download below.
        var importerPath = ImporterHelper.GetAvailableImporterPath(product, Application.streamingAssetsPath);

        if(importerPath == null)
        {
            // When a download happens it takes the first half of progress and the import the
            // second; otherwise the import spans 0 to 1.
            progAfterDownload = 0.5f;
            using var _ = pf?.Progress.Push(new ProgressStep("Acquire Importer", $"Download Importer {product?.CurrentRelease?.Version} Executable from Velletra Servers", new Velletra.Base.Math.Span(0f,0.5f)));
            importerPath = await ImporterHelper.AcquireAndUnpackImporter(Singletons.DeviceInitManager().Device.NetworkImplementation, product, pf);
        }

        using var _2 = pf?.Progress.Push(new ProgressStep("Import File", $"Translate {filePaths[0]}{(filePaths.Length > 1?$" and {filePaths.Length-1} other files ":"")} to Holo.", new Velletra.Base.Math.Span(progAfterDownload,1f)));
        
        var importerProxy = new ImporterProxy(importerPath);
        var logsDir = System.IO.Path.Combine(CollabPaths.ProgramDataPath, "ImportLogs");
        if (!System.IO.Directory.Exists(logsDir))
        {
            System.IO.Directory.CreateDirectory(logsDir);
        }
        
        // Timestamped to the second, so two imports started in the same second share one log name.
        string logpath = System.IO.Path.Combine(logsDir, "importlog_" + System.DateTime.Now.ToLocalTime().ToString("yyyyMMdd_HHmmss") + ".txt");
        importerProxy.SetLogPath(logpath);

        var format = SupportedFileTypes.GetFileCategory(filePaths[0]);
        // The category check runs after any importer download, so an unsupported file can still
        // cause that download first.
        if (!(format is 
                SupportedFileTypes.FileTypeCategoryEnum.Models or 
                SupportedFileTypes.FileTypeCategoryEnum.Velletra3dModel or 
                SupportedFileTypes.FileTypeCategoryEnum.Textures or
                SupportedFileTypes.FileTypeCategoryEnum.Images))
        {
            throw new ErrorInfo(
                "You are trying to convert an invalid object to .holo! '" + System.IO.Path.GetExtension(filePaths[0]) +
                "' is not supported.");
        }
        
        return await importerProxy.DoExecuteImport(filePaths, destinationPath, settings, pf);
    }
}
