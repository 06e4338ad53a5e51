/*
 * Splattable that creates a textboard from given text. The constructor caps the text length, picks
 * an incremental board name and sets board bounds. Preparation does nothing, and DoSplatAsync
 * returns a textboard holding the text.
 */
using Velletra.Comm.Comm;
using System.Threading.Tasks;
using TMPro;
using Velletra.Base.Math;
using Velletra.Comm.Comm.RestApi;
using Velletra.EngineConnector;

public class TextContentSplattable : ASplattableObject
{
    public string Text { get; private set; }
    public string BoardName { get; private set; }

    public TextContentSplattable(string text, string name)
    {
		Text = text;

		// Text over 16000 characters is cut to its first 16000 and a warning is shown; for
		// example, 20000 characters keep indexes 0 to 15999.
		if (Text.Length > 16000)
		{
			Text = Text.Substring(0, 16000);

			AlertMessage.ErrorHandler.HandleErrorMessage(AlertMessage.ErrorHandler.Severity.Warning, "Text length is limited to 16000 characters. It will be truncated.", headline: "");
		}

		// A null name becomes "Textboard" before it is passed to GetIncrementalNameFor for the
		// displayed name.
		BoardName = name ?? "Textboard";

        processData.SetObjectType(UploadObjectInfoCategory.Textboard);
        processData.SetName(Singletons.SessionController().CreateObjectController.GetIncrementalNameFor(BoardName, false));

        objectProcessData.SetEstimatedBounds(SplatConstants.BoardSizeBoundingBox);
    }

	public override bool SplatAllowedAt(IContextAccessor c, SessionRayIntersection intersection) =>
		SplatObjectMode.SplatAllowed(intersection);

	protected override async Task DoPrepareForSplatting()
    {
    }
    public override void BeginSplatting(IContextAccessor c, SessionRayIntersection intersection, PointingState state, System.Collections.Generic.List<ISplattable> subsequentSplats, int totalSplatCounts)
    {
        // Passes true in the argument slot other splattables use for their flip flag.
        c.Get<ModeController>().SetTransientMode
            (new SplatObjectMode(this, state, c.IsVr(), subsequentSplats, totalSplatCounts, true, true));
    }
    public override async Task<Velletra.Comm.Comm.LocalTypes.ContentTypeLive> DoSplatAsync()
    {
        return new Velletra.Comm.Comm.LocalTypes.ContentTypeTextboard { Text = Text };
    }

    public override void Cancel()
    {
    }
}
