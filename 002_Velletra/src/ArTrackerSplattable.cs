/*
 * Splattable that only produces AR tracker content for a stored content id; every placement step
 * throws NotSupportedException.
 */
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using System.Threading.Tasks;

public class ArTrackerSplattable : ASplattableObject
{
    public string ContentId { get; private set; }

    public ArTrackerSplattable(string contentId, string presetName)
    {
        ContentId = contentId;

        processData.SetName(presetName);
    }

    public override bool SplatAllowedAt(IContextAccessor c, SessionRayIntersection intersection) => throw new System.NotSupportedException();

    /// <summary>
    /// PrepareForSplatting on this type therefore stores the NotSupportedException as its
    /// preparation failure and rethrows it on every later call.
    /// </summary>
    protected override Task DoPrepareForSplatting() => throw new System.NotSupportedException();
    public override void BeginSplatting(IContextAccessor c, SessionRayIntersection intersection, PointingState state, System.Collections.Generic.List<ISplattable> subsequentSplats, int totalSplatCount) => throw new System.NotSupportedException();
    public override void Cancel() => throw new System.NotSupportedException();
    public override async Task<ContentTypeLive> DoSplatAsync()
    {
        // Wraps the stored id without awaiting anything.
        return new ContentTypeArTracker(ContentId);
    }
}
