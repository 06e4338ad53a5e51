/*
 * Drives placing text annotations from a pointer hit. A Try method resolves the hit and, on a
 * suitable target, creates a live text operation, posts it as transient and returns its handler.
 * The HandleRecieved methods then change text, color or size and only render locally. EndTextWrite
 * cancels the operation when nothing was typed, or otherwise posts and completes it. 2D text goes
 * on drawing surfaces and 3D text on other session objects.
 */
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector;
using Velletra.EngineConnector.DataFlags;
using UnityEngine;

public static class TextCommandHandlers
{
    public static bool GetTagCommandAllowed(PointingState state)
    {
        SessionRayIntersection lhsSessionObjectData = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        // A hit under a root object needs the space:annotate content policy for that root; hits
        // with no root skip this check.
        GameObject lockGO = lhsSessionObjectData?.raycastResult?.ObjectRaycastedTo?.GetComponentInAllParents<RootObjectIdentifier>()?.gameObject;
        if (lockGO != null && !RoleAndPermissionHelpers.QuickEvaluateContentPolicy("space:annotate", Singletons.SessionObjectTracker().FindIdWithGameObject(lockGO)))
        {
            return false;
        }
		// A bare hit with no tracked object is refused.
		return lhsSessionObjectData != null && (lhsSessionObjectData is SessionRayIntersectionDrawingSurface || lhsSessionObjectData is SessionRayIntersectionSessionObject);
    }

    public static LiveOpHandler<OpText2dLive> TryGet2dTextWriteCommand(PointingState state, string sampleText, PenStateData psd)
    {
        SessionRayIntersection lhsSessionObjectData = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        if (lhsSessionObjectData is SessionRayIntersectionDrawingSurface drawSurface)
        {
            // The arguments are the surface id, a fresh annotation id under the annotation
            // container, the surface's current board state, the pen's text color, the sample text,
            // an empty string and the pen's text size.
            var op = new OpText2dLive(
				drawSurface.objectId,
	            PropertyDefs.AnnotationContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId()),
	            Singletons.SessionObjectTracker().FindGameObjectWithId(drawSurface.objectId).GetComponentInChildren<AnnotationSurfaceController>().CurrentBoardState.Value,
	            psd.TextColor.Value.ToColor4F(),
				sampleText,
	            "",
                psd.TextSize.Value);

            var cmd = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);

            // The 2D anchor is the page coordinate computed by the intersection finder.
            cmd.OpData.Point = drawSurface.pagePos;

            cmd.PostAsTransient();
            return cmd;
        }

        return null;
    }

    public static LiveOpHandler<OpText3dLive> TryGet3dTextWriteCommand(PointingState state, string sampleText, Color currColor)
    {
        SessionRayIntersection lhsSessionObjectData = SessionRayIntersectionFinder.FindSessionObjectIntersection(state.ObjectRaycastedTo, state.HitPos, state.HitNormal, state.HitDistance, state.PointerRay);

        // Drawing surfaces are excluded explicitly because they also match the session-object
        // type.
        if (lhsSessionObjectData is SessionRayIntersectionSessionObject sessObj && !(lhsSessionObjectData is SessionRayIntersectionDrawingSurface))
        {
            var op = new OpText3dLive(
	            sessObj.objectId,
	            PropertyDefs.AnnotationContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId()),
	            currColor.ToColor4F(),
	            sampleText,
	            "",
	            0.3f);

            var cmd = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);

            // Point and Normal are in the hit object's local space, and the normal is scaled by
            // 0.5 before it is stored.
            cmd.OpData.Point = sessObj.positionRelativeObject.ToFloat3();
            cmd.OpData.Normal = (sessObj.normalRelativeObject * 0.5f).ToFloat3();

            cmd.PostAsTransient();
            return cmd;
        }
        return null;
    }

    /// <summary>
    /// Edits made while typing render only on this client; only EndTextWrite posts again. The
    /// handler passed in must not be null.
    /// </summary>
    public static void HandleRecievedNewText(string text, LiveOpHandler<OpText2dLive> cmd)
    {
	    cmd.OpData.Text = text;
	    cmd.RenderLocallyButDoNotPost();
	}

    public static void HandleRecievedNewText(string text, LiveOpHandler<OpText3dLive> cmd)
    {
	    cmd.OpData.Text = text;
	    cmd.RenderLocallyButDoNotPost();
	}

	public static void HandleRecievedColorChange(Color newColor, LiveOpHandler<OpText2dLive> cmd)
	{
        cmd.OpData.Color = newColor.ToColor4F();
		cmd.RenderLocallyButDoNotPost();
	}

	public static void HandleRecievedSizeChange(float newSize, LiveOpHandler<OpText2dLive> cmd)
	{
		cmd.OpData.Size = newSize;
		cmd.RenderLocallyButDoNotPost();
	}

	public static void HandleRecievedColorChange(Color newColor, LiveOpHandler<OpText3dLive> cmd)
	{
        cmd.OpData.Color = newColor.ToColor4F();
        cmd.RenderLocallyButDoNotPost();
    }

	/// <summary>
	/// A null handler, as returned when no target was hit, is ignored. The current color is
	/// reapplied just before the final post, so the last chosen color wins.
	/// </summary>
	public static void EndTextWrite(LiveOpHandler<OpText2dLive> cmd, bool textWasWritten, Color currColor)
	{
		if (cmd == null) return;
		if (!textWasWritten)
		{
			cmd.Cancel();
			return;
		}
        
        cmd.OpData.Color = currColor.ToColor4F();
        cmd.PostAndComplete();
	}

	public static void EndTextWrite(LiveOpHandler<OpText3dLive> cmd, bool textWasWritten, Color currColor)
	{
        if (cmd == null) return;
        if (!textWasWritten)
        {
            cmd.Cancel();
            return;
        }
        
        cmd.OpData.Color = currColor.ToColor4F();
        cmd.PostAndComplete();
	}
}
