/*
 * Splattable for a local file being uploaded. The constructor derives type, placement flags and
 * flip from the file, and a progress setting is mirrored into the process data. DoSplatAsync waits
 * for the optional conversion and the content id before reading the server's upload info.
 * Placement data can thus be written three times, from the local file, from the converted file and
 * from server metadata, and the last write wins. The final content reference is an AR tracker, an
 * asset or a plain id, chosen from the constructor flags.
 */
using Velletra.Base.Collections;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.Comm.Content;
using Velletra.EngineConnector;
using Velletra.Holo;
using Velletra.Holo.HoloComponents;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;


public class UploadingContentSplattable : ASplattableObject
{
    public string localFile { get; private set; } = null;
    IProcessTaskHandle<string> fetchContentId = null;
    IProcessTaskHandle<string> fileConversionDone = null;
    IReadonlySetting<ProgressObject> prog = null;

    public bool IsArTracker { get; private set; }
    public bool TagMode { get; private set; }
    public bool SplatAsAsset { get; private set; }
    public bool FlipOrientation { get; private set; }

    public UploadingContentSplattable(string localFile, IProcessTaskHandle<string> fetchContentId, IProcessTaskHandle<string> fileConversionDone, IReadonlySetting<ProgressObject> prog, bool isArTracker, bool tagMode, bool splatAsAsset)
    {
        this.localFile = localFile;
        this.fetchContentId = fetchContentId;
        this.fileConversionDone = fileConversionDone;
        this.IsArTracker = isArTracker;
        this.TagMode = tagMode;
        this.SplatAsAsset = splatAsAsset;

        // The initial name is the file name without directory or extension; for example,
        // "models/chair.glb" gives "chair".
        processData.SetName(Path.GetFileNameWithoutExtension(localFile));
        var holdType = SupportedFileTypes.GetFileCategory(localFile);

        processData.SetObjectType(holdType.ToCategory());
        
        // Image, Share and Uvc files are handled like boards: no floor placement or scaling, board
        // bounds, height 0 for AR trackers and 1 otherwise, and flipped unless an AR tracker.
        switch (holdType)
        {
            case SupportedFileTypes.FileTypeCategoryEnum.Image:
            case SupportedFileTypes.FileTypeCategoryEnum.Share:
            case SupportedFileTypes.FileTypeCategoryEnum.Uvc:
                {
                    objectProcessData.SetEnablePlaceOnFloor(false);
                    objectProcessData.SetEnableScaleToFit(false);
                    objectProcessData.SetEstimatedBounds(SplatConstants.BoardSizeBoundingBox);
                    objectProcessData.SetHeightOffset(IsArTracker ? 0.0f : 1.0f);

                    FlipOrientation = !IsArTracker;
                    break;
                }
            case SupportedFileTypes.FileTypeCategoryEnum.Text:
            case SupportedFileTypes.FileTypeCategoryEnum.Audio:
                {
                    // Text and Audio files may carry holo metadata in the local file; a null
                    // result leaves the defaults unchanged.
                    var hm1 = HoloIO.LoadHoloMetadata(localFile);
                    UpdateProcessDataFromHoloMeta(hm1);
                    FlipOrientation = false;
                    break;
                }
            case SupportedFileTypes.FileTypeCategoryEnum.Textboard:
            case SupportedFileTypes.FileTypeCategoryEnum.Video:
                {
                    FlipOrientation = false;
                    break;
                }
            default:
                {
                    // Any other file category gets the flip flag set.
                    FlipOrientation = true;
                    break;
                }
        }

	    this.prog = prog;
        // Each progress change is copied into processData, so observers of ProcessData see upload
        // progress.
        this.prog.ChangedEvent += Prog_ChangedEvent;
    }

	private void Prog_ChangedEvent(ProgressObject newValue, ProgressObject oldValue)
	{
		processData.SetProgress(newValue);
	}

	public override bool SplatAllowedAt(IContextAccessor c, SessionRayIntersection intersection)
    {
        if (TagMode)
			return SplatTagMode.SplatAllowed(intersection) || Splat2DMode.SplatAllowed(intersection);
        return SplatObjectMode.SplatAllowed(intersection);
    }

	protected override async Task DoPrepareForSplatting()
    {
    }

	public override void BeginSplatting(IContextAccessor c, SessionRayIntersection intersection, PointingState state, System.Collections.Generic.List<ISplattable> subsequentSplats, int totalSplatCount)
    {
        if (TagMode)
        {
			var _2DMode = Splat2DMode.SplatAllowed(intersection);
			var tagMode = SplatTagMode.SplatAllowed(intersection);
			// 2D mode wins when both checks pass; if neither passes, no mode is set.
			if (_2DMode)
			{
				//Set 2D mode
				c.Get<ModeController>().SetTransientMode(
					new Splat2DMode(this, intersection, state, subsequentSplats, totalSplatCount));
			}
			else if (tagMode)
			{
				//Set Tag mode
				c.Get<ModeController>().SetTransientMode(
					new SplatTagMode(this, intersection, state, subsequentSplats, totalSplatCount));
			}
		}
        else
        {
            // FlipOrientation comes from the file category chosen in the constructor.
            var splatObjectMode = new SplatObjectMode(this, state, c.IsVr(), subsequentSplats, totalSplatCount, FlipOrientation, true);
            c.Get<ModeController>().SetTransientMode(splatObjectMode);  
        }
    }

	public override void Cancel()
    {
    }

    public override async Task<ContentTypeLive> DoSplatAsync()
    {
        RootMetadataHoloStreamComponent hm = null;
        // When a conversion task was supplied, its result is a file path whose holo metadata
        // overrides what the constructor read.
        if (fileConversionDone != null)
        {
            hm = HoloIO.LoadHoloMetadata(await fileConversionDone.Task);
            UpdateProcessDataFromHoloMeta(hm);
        }

        // The id must be known before the server info can be fetched, since that info is looked up
        // by this id.
        var id = await fetchContentId.Task;

        var uoi1 = await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(id);
		var uoi = uoi1.ToUoiDeprecateMe();
        processData.SetObjectType(uoi.category);

        // Only Text and Asset with server holo metadata override the placement values again; other
        // categories keep what earlier steps set.
        if (uoi.category == UploadObjectInfoCategory.Text ||
            uoi.category == UploadObjectInfoCategory.Asset)
        {
            var uoiHoloMetadataExists = (uoi.holoMetadata != null);
            if (uoiHoloMetadataExists)
            {
                objectProcessData.SetEnablePlaceOnFloor(!HoloMetadataHelperFunctions.MetadataFlagExists(uoi.holoMetadata.metadata, HoloMetadataHelperFunctions.ImportOffsetDisabled));
                objectProcessData.SetEnableScaleToFit(!HoloMetadataHelperFunctions.MetadataFlagExists(uoi.holoMetadata.metadata, HoloMetadataHelperFunctions.ScaleDisabled));

                var aabb = uoi.holoMetadata.AsAABB();
                objectProcessData.SetEstimatedBounds(aabb);

                objectProcessData.SetHeightOffset(Parse.ParseSingle(uoi.holoMetadata.metadata.LookupC("ImportHeightOffsetValue") ?? "0").GetValueOrDefault());
            }
        }

        // The server filename is used only if the name taken from the local path is null, empty or
        // whitespace.
        if (string.IsNullOrWhiteSpace(processData.Name.Value))
            processData.SetName(uoi.filename);

        // AR tracker takes precedence over SplatAsAsset; with neither, a plain id reference is
        // returned.
        if (IsArTracker)
            return new ContentTypeArTracker(id);
        if (SplatAsAsset)
            return new ContentTypeAsset(id);
        return new ContentTypeId(id);
    }

    private void UpdateProcessDataFromHoloMeta(RootMetadataHoloStreamComponent hm)
    {
        if (hm != null)
        {
            objectProcessData.SetEnablePlaceOnFloor(!HoloMetadataHelperFunctions.MetadataFlagExists(hm, HoloMetadataHelperFunctions.ImportOffsetDisabled));
            objectProcessData.SetEnableScaleToFit(!HoloMetadataHelperFunctions.MetadataFlagExists(hm, HoloMetadataHelperFunctions.ScaleDisabled));
            objectProcessData.SetEstimatedBounds(hm.OverallBounds);
            // Height offset comes from the first metadata entry with the ImportHeightOffsetValue
            // key; a missing entry reads as "0", and a null parse gives 0.
            objectProcessData.SetHeightOffset(Parse.ParseSingle(hm.Metadata.FirstOrDefault(m => m.Key == HoloMetadataHelperFunctions.ImportHeightOffsetValue)?.Value ?? "0").GetValueOrDefault());
        }
    }
}
