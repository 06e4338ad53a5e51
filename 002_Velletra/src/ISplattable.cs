using System.Collections.Generic;
using System.Threading.Tasks;

/// <summary>
/// Something that can be placed ("splatted") into the room where the user points. Implemented by
/// ASplattable.
/// </summary>
public interface ISplattable
{
    ISplatProcessData ProcessData { get; }

    bool IsPrepared { get; }

    /// <summary>
    /// Gets the content ready (upload, conversion, ...) before it can be placed.
    /// </summary>
    Task PrepareForSplatting();

    bool SplatAllowedAt(IContextAccessor c, SessionRayIntersection intersection);

    void BeginSplatting(IContextAccessor c, SessionRayIntersection intersection, PointingState state, List<ISplattable> subsequentSplats, int totalSplatCount);

    void Cancel();
}
