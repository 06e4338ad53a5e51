using System;
using Velletra.Base.ProcessSys;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Pipelines;
using Velletra.Base.Core;

/// <summary>
/// Manages Content Stores for the application
/// </summary>
// ReSharper disable once InconsistentNaming
public class ServerContentSystem
{
	/// <summary>
	/// Lazily created on first access with no locking; Setup must be called before any store or
	/// ContentManager is used, or they are null.
	/// </summary>
	private static ServerContentSystem instance;
	private ProcessPipeline<String> uploadContentPipeline;
	
	public static ServerContentSystem Instance
	{
		get
		{
			if (instance == null)
				instance = new ServerContentSystem();
			
			return instance;
		}
	}

	/// <summary>
	/// Interface for creating and retrieving local versions of Server controlled content
	/// </summary>
	public ServerContentCacheManager ContentManager { get; private set; }
	/// <summary>
	/// Process Pipeline for bulk processing Server controlled Thumbnail fetching
	/// </summary>
	public ServerContentThumbnailStore ThumbnailStore { get; private set; }
	/// <summary>
	/// Process Pipeline for Web retrieved images
	/// </summary>
	public WebImageContentStore WebImageStore { get; private set; }
	/// <summary>
	/// Process Pipeline for retrieving Server controlled content textures
	/// </summary>
	public TextureContentStore TextureContentStore { get; private set; }
	
	/// <summary>
	/// Order matters: ContentManager must exist before the stores that take it, and event handlers
	/// are hooked only after ThumbnailStore exists because UpdateEndpoint flushes it.
	/// </summary>
	public void Setup(INetworkRequestImplementation networkImpl)
    {
	    SslFixery.Fix();

		ContentManager = new ServerContentCacheManager(networkImpl);
		ContentManager.SetEndpoint(UserSettings.Instance.ApiEndpoint);
		
		//Setup the Texture Store
		var textureProcessPipeline = new ProcessPipeline<TextureLoader.TextureLoadedEntry>(4, true, "TextureContentStore");
		TextureContentStore = new TextureContentStore(textureProcessPipeline, ContentManager);
		
		ThumbnailStore = new ServerContentThumbnailStore(new ProcessPipeline<TextureLoader.TextureLoadedEntry>(6, true, "ThumbnailStore"), ContentManager);
		WebImageStore = new WebImageContentStore(new ProcessPipeline<TextureLoader.TextureLoadedEntry>(8, true, "WebImageStore"), networkImpl);

		UserSettings.Instance.ServerHostname.ChangedEvent += ServerEndpointChanged;
		UserSettings.Instance.ServerCustomerSubdomain.ChangedEvent += ServerEndpointChanged;
		UserSettings.Instance.Token.ChangedEvent += TokenChanged;

		// A failure to create the content directory is only logged; Setup still finishes and the
		// upload pipeline is still started.
		try
		{
			//create the content path
			FileHelpers.EnsureDirectoryExists(CollabPaths.ContentPath);
        }
        catch (Exception e)
        {
            if (e is UnauthorizedAccessException ua)
            {
                if( SystemSettings.GetDataPathKey() != null )
                {
		            DebugOutput.Warning("Failed to create content path @'" + CollabPaths.ContentPath + "'. On Windows this path can be modified by changing the registry key '" + SystemSettings.GetDataPathKey() + "' to the desired path.");
                }
                else
                {
		            DebugOutput.Warning("Failed to create content path @'" + CollabPaths.ContentPath + "': " + ua.Message);
                }
            }
            else
            {
		        DebugOutput.Warning("Failed to create cache path @'" + CollabPaths.ContentPath + "': " + e.Message);
            }
			//NOTE: In android apps, to get permission, this can require execution as permissions need time to add.
		}
		
		// A pipeline width of 1 keeps uploads strictly one at a time in enqueue order.
		this.uploadContentPipeline = new ProcessPipeline<string>(1, true, "UploadContentPipeline");
		this.uploadContentPipeline.BeginIssuing();
	}
	
	void TokenChanged(string newvalue, string oldvalue)
	{
		UpdateEndpoint();
	}

	void ServerEndpointChanged(string newvalue, string oldvalue)
	{
		UpdateEndpoint();
	}

	/// <summary>
	/// Called for both hostname, subdomain and token changes, so thumbnails cached for the old
	/// endpoint or login are dropped before the new endpoint is set.
	/// </summary>
	void UpdateEndpoint()
	{
		//New endpoint means new thumbnail set
		ThumbnailStore.Flush();
		ContentManager.SetEndpoint(UserSettings.Instance.ApiEndpoint);
	}
	
	//While possible to batch content for upload, via the Process Pipeline, doing so requires blocking UI actions on the client until all content is uploaded.
	//Not doing so allows the completion of uploading then trying to start over if something fails partway through the processing thats not recoverable after a first attempt..
	//Avoid the issue by only allowing a single upload, from the UI at a time.
	public IProcessTaskHandle<string> UploadNewContent(string filename, ObjectUsageEnumRest usage)
	{
		// Returns null for a disallowed file type, so callers must check the handle before using
		// it.
		if (!HelperFunctions.CheckAndWarnFileTypeUploadPermissions(filename))
		{
			return null;
		}
		
		var pt = new ProcessTask<string>("Upload");
		pt.Setup( _ => ContentManager.UploadPotentiallyNewObject(filename, Singletons.SessionController().LocalUserId, usage, _), new ProgressStep("Upload", "Uploading new Content " + filename));
		// The handle is taken before enqueueing so the caller can track the task from the moment
		// it is queued.
		var pth = pt.GenerateHandle();
		this.uploadContentPipeline.Enqueue(pt);
		return pth;
        
	}
}
