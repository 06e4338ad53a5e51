/*
 * Splattable for content that already exists on the server. Preparation reads the content's upload
 * info to set its type, placement flags, bounds, height offset and flip flag. BeginSplatting picks
 * a placement mode from the tag flag and the hit surface. DoSplatAsync returns a live content
 * reference built from the content id. BeginSplatting reads FlipToFaceUser, which only
 * DoPrepareForSplatting changes, so preparation has to run first for a non-default value to take
 * effect.
 */
using Velletra.Base.Collections;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using System.Threading.Tasks;
using Velletra.Base.Math;

public class RemoteContentSplattable : ASplattableObject
{
    public bool SimpleContentImport = false;

    public INotifyDataObject Content { get; private set; }
    public bool IsArTracker { get; private set; }
    public bool TagMode { get; private set; }

    bool FlipToFaceUser = true;
    public RemoteContentSplattable(INotifyDataObject content, string presetName, bool isArTracker, bool tagMode)
    {
        Content = content;
        TagMode = tagMode;
        IsArTracker = isArTracker;

        processData.SetName(presetName);
    }

    protected override async Task DoPrepareForSplatting()
    {
        var uoi = Content.ToUoiDeprecateMe();

        processData.SetObjectType(uoi.category);

        // Text or Asset content without holo metadata skips this branch and the next and ends in
        // the final else with the flip flag set.
        if ((uoi.category == UploadObjectInfoCategory.Text ||
            uoi.category == UploadObjectInfoCategory.Asset) &&
            uoi.holoMetadata != null)
        {
            objectProcessData.SetEnablePlaceOnFloor(!HoloMetadataHelperFunctions.MetadataFlagExists(uoi.holoMetadata.metadata, HoloMetadataHelperFunctions.ImportOffsetDisabled));
            objectProcessData.SetEnableScaleToFit(!HoloMetadataHelperFunctions.MetadataFlagExists(uoi.holoMetadata.metadata, HoloMetadataHelperFunctions.ScaleDisabled));

            var aabb = uoi.holoMetadata.AsAABB();
            objectProcessData.SetEstimatedBounds(aabb);

            // A missing "ImportHeightOffsetValue" entry becomes "0", and a null parse result also
            // gives 0.
            objectProcessData.SetHeightOffset(Parse.ParseSingle(uoi.holoMetadata.metadata.LookupC("ImportHeightOffsetValue") ?? "0").GetValueOrDefault());

            FlipToFaceUser = false;
        }
        else if (uoi.category == UploadObjectInfoCategory.Board ||
            uoi.category == UploadObjectInfoCategory.Uvc ||
            uoi.category == UploadObjectInfoCategory.Share)
        {
            // The frame is hidden only if the metadata has "HideFrameByDefault" and it parses as
            // boolean true. For example, "True" hides it, while "yes" or no entry leaves it shown.
            var hideFrameByDefault = (Content.Metadata.TryGetValue("HideFrameByDefault", out var hideFrameString) &&
                bool.TryParse(hideFrameString, out var hideFrame)) && hideFrame;

            if (hideFrameByDefault)
                objectProcessData.HideFrameByDefault();
            objectProcessData.SetEnablePlaceOnFloor(false);
            objectProcessData.SetEnableScaleToFit(false);
            objectProcessData.SetEstimatedBounds(SplatConstants.BoardSizeBoundingBox);
            // AR trackers sit at height 0 with the flip flag off; other boards are raised by 1
            // with the flip flag on.
            objectProcessData.SetHeightOffset(IsArTracker ? 0.0f : 1.0f);

            FlipToFaceUser = !IsArTracker;
        }
        else
            FlipToFaceUser = true;

        // The preset name wins; the server filename is used only when the preset is null, empty or
        // whitespace.
        if (string.IsNullOrWhiteSpace(processData.Name.Value))
            processData.SetName(uoi.filename);
    }

    public override bool SplatAllowedAt(IContextAccessor c, SessionRayIntersection intersection)
    {
        if (TagMode)
            return SplatTagMode.SplatAllowed(intersection) || Splat2DMode.SplatAllowed(intersection);
        return SplatObjectMode.SplatAllowed(intersection);
    }

    public override void BeginSplatting(IContextAccessor c, SessionRayIntersection intersection, PointingState state, System.Collections.Generic.List<ISplattable> subsequentSplats, int totalSplatCount)
    {
        // If duplicate validation fails, no mode is set and splatting does not start.
        if (!HelperFunctions.ValidateDuplicateObjects(Content))
            return;
        //If we have tag mode checked

        if (TagMode)
        {
            var _2DMode = Splat2DMode.SplatAllowed(intersection);
            var tagMode = SplatTagMode.SplatAllowed(intersection);
            // When both checks pass, 2D mode takes precedence over tag mode; if neither passes, no
            // mode is set.
            if (_2DMode)
            {
                //Set 2D mode
                c.Get<ModeController>().SetTransientMode(
                    new Splat2DMode(this, intersection, state, subsequentSplats, totalSplatCount));
                return;
            }
            else if (tagMode)
            {
                //Set Tag mode
                c.Get<ModeController>().SetTransientMode(
                    new SplatTagMode(this, intersection, state, subsequentSplats, totalSplatCount));
                return;
            }
        }
        else
        {
            var splatObjectMode = new SplatObjectMode(this, state, c.IsVr(), subsequentSplats, totalSplatCount, FlipToFaceUser, true);
            c.Get<ModeController>().SetTransientMode(splatObjectMode);
        }
    }

    public override void Cancel()
    {
    }
    /// <summary>
    /// AR tracker takes precedence over SimpleContentImport; with neither, the content is
    /// referenced by plain id.
    /// </summary>
    public override async Task<ContentTypeLive> DoSplatAsync()
    {
        if (IsArTracker)
            return new ContentTypeArTracker(Content.Id);
        if (SimpleContentImport)
            return new ContentTypeAsset(Content.Id);
        return new ContentTypeId(Content.Id);
    }
}
