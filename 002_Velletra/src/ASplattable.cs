/*
 * Base for splattable items. Subclasses decide where a splat is allowed, start splatting and
 * supply their own preparation. This class guards that preparation and exposes the shared process
 * data.
 */
using Velletra.Base.ProcessSys;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.NotifyApi;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Resources;
using System.Threading.Tasks;

public abstract class ASplattable : ISplattable
{
    public Exception preparationFailure = null;
    protected SplatProcessData processData = new SplatProcessData();

    public abstract bool SplatAllowedAt(IContextAccessor c, SessionRayIntersection intersection);

    protected abstract Task DoPrepareForSplatting();

    public abstract void BeginSplatting(IContextAccessor c, SessionRayIntersection intersection, PointingState state, List<ISplattable> subsequentSplats, int totalSplatCount);

    public abstract void Cancel();
    public ISplatProcessData ProcessData { get { return processData; } }

    public bool IsPrepared { get; private set; }
    public async Task PrepareForSplatting()
    {
        // A failure is cached here and the same exception object is rethrown on every later call,
        // so DoPrepareForSplatting is not retried. After a success, IsPrepared makes later calls
        // return at once.
        if (preparationFailure != null) throw preparationFailure;
        if (IsPrepared)
            return;

        try
        {
            await DoPrepareForSplatting();
            IsPrepared = true;
        }
        catch (Exception ex)
        {
            preparationFailure = ex;
            throw;
        }
    }
}
