/*
 * Splattable that places an already built live content object as a board. The constructor fixes
 * type, name, board-sized bounds and height offset, preparation does nothing, and splatting hands
 * back the same content object.
 */
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using System.Threading.Tasks;


public class BoardsWithNoContentSplattable : ASplattableObject
{

    public ContentTypeLive Content { get; private set; }
    public BoardsWithNoContentSplattable(ContentTypeLive content)
    {
        Content = content;

        processData.SetObjectType(UploadObjectInfoCategory.Textboard);

        // The name drops the "ContentType" prefix from the runtime type name, so
        // ContentTypeArTracker gives "ArTracker"; a type name no longer than the prefix falls back
        // to "Content".
        string name = Content.GetType().Name.Length > "ContentType".Length ? Content.GetType().Name.Substring("ContentType".Length) : "Content";
        processData.SetName(Singletons.SessionController().CreateObjectController.GetIncrementalNameFor(name, true));
        objectProcessData.SetEstimatedBounds(SplatConstants.BoardSizeBoundingBox);
        objectProcessData.SetHeightOffset(1);
    }

    public override bool SplatAllowedAt(IContextAccessor c, SessionRayIntersection intersection) =>
        SplatObjectMode.SplatAllowed(intersection);

    protected override async Task DoPrepareForSplatting()
    {
    }
    public override void BeginSplatting(IContextAccessor c, SessionRayIntersection intersection, PointingState state, System.Collections.Generic.List<ISplattable> subsequentSplats, int totalSplatCount)
    {
        // The first true sits in the argument other splattables fill with their flip flag.
        c.Get<ModeController>().SetTransientMode(
            new SplatObjectMode(this, state, c.IsVr(), subsequentSplats, totalSplatCount, true, true));
    }


    public override void Cancel()
    {
    }
    public override async Task<ContentTypeLive> DoSplatAsync()
    {
        return Content;
    }

}
