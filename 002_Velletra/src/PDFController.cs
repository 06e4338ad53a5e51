using System;
using System.Threading.Tasks;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Serialization;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.EngineConnector;
using Paroxe.PdfRenderer;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Shows one page of a PDF on the board as a texture and keeps the board state frame in step with
/// the current page.
/// </summary>
public class PDFController : MonoBehaviour, IStreamContentReciever
{
	private AnnotationSurfaceController surfaceController;

	public ISetting<int> CurrentPage = new Setting<int>(0);
	public ISetting<int> PageCount = new Setting<int>(0);
	/// <summary>
	/// Starts at -1 so the first render never matches a real page number.
	/// </summary>
	private int lastPageRendered = -1;

	public event System.Action<Texture2D> OnTextureContentReceived;

	private PDFDocument pdfDocument;
	private Texture2D lastPageTexture;
	
	private bool dirty;
	private bool setupComplete = false;

	/// <summary>
	/// Pages are 1-based; with a page count of 0, a value above zero clamps to 0.
	/// </summary>
	private int LimitPageToBounds(int page)
	{
		if (page < 1)
		{
			return 1;
		}

		if (page > PageCount.Value)
		{
			return PageCount.Value;
		}

		return page;
	}

	public async Task SetupContent(System.IO.Stream dataStream, long streamLen, IProcessFeedback? pf)
	{
		byte[] dat = await dataStream.GetStreamByteBufferAsync(streamLen, pf);
		pf?.CancelToken.ThrowIfCancellationRequested();
		
		// The download is awaited, so the component may have been destroyed meanwhile.
		if (this.NullOrDestroyed()) return;

		pdfDocument = new PDFDocument(dat);

		if (!pdfDocument.IsValid)
		{
			DebugOutput.Error("PDF not valid!");
			return;
		}

		PageCount.Value = pdfDocument.GetPageCount();
		// A page set before the document loaded is clamped now that the count is known, e.g. 9
		// with 5 pages becomes 5.
		CurrentPage.Value = LimitPageToBounds(CurrentPage.Value);

		surfaceController = HelperFunctions.GetComponentInAllParents<AnnotationSurfaceController>(gameObject);
		// Resets the board to frame 0 so the check in EstablishPage sees a mismatch and pushes the
		// current page.
		surfaceController.ChangeBoardState(new Velletra.Comm.Comm.LocalTypes.BoardStateFrame(0));

		setupComplete = true;
		dirty = true;
		EstablishPage();
	}

	public void OnDestroy()
	{
		pdfDocument?.Dispose();
		pdfDocument = null;
		if (lastPageTexture != null)
			Destroy(lastPageTexture);
		lastPageTexture = null;
	}

	private void EstablishPage()
	{
		if (!setupComplete) return;

		// Only changes board state when the frame differs, so repeated calls don't re-send the
		// same page.
		if ((this.surfaceController.CurrentBoardState.Value as Velletra.Comm.Comm.LocalTypes.BoardStateFrame)?.Frame != CurrentPage.Value)
		{
			this.surfaceController.ChangeBoardState(new Velletra.Comm.Comm.LocalTypes.BoardStateFrame(CurrentPage.Value));
			this.dirty = true;
		}
	}

	private void Update()
	{
		if (dirty && setupComplete)
			RenderCurrSlide();
	}

	//Whenever page navigation coordinates requested pages, this controller will call to change pages to the right one
	private void ChangeCurrPage(int newPage)
	{
		// Before setup the page count is unknown, so the value is stored unclamped and clamped
		// later in SetupContent.
		if (setupComplete)
		{
			//Clamp to within num pages of the pdf (bounds are inclusive)
			newPage = LimitPageToBounds(newPage);
		}

		CurrentPage.Value = newPage;
		EstablishPage();
	}

	//Called by page navigation controller.
	public void ChangeSlide(int newPage)
	{
		ChangeCurrPage(newPage);
		dirty = true;
	}

	private void RenderCurrSlide()
	{
		if (!setupComplete || pdfDocument == null || !pdfDocument.IsValid)
			return;

		// Skips re-rendering the same page even when dirty is set, e.g. after EstablishPage.
		if (lastPageRendered == CurrentPage.Value)
		{
			return;
		}

		using PDFPage page = pdfDocument.GetPage(CurrentPage.Value - 1);

		float pageWidth = page.GetPageSize(1).x;
		float pageHeight = page.GetPageSize(1).y;

		// The longer side gets the full size and the shorter side is scaled down, e.g. a 612x792
		// page at divisor 1 renders 1582x2048.
		int renderTargetSize = 2048 / UserSettings.Instance.GraphicSettingSelection.Value.GetRenderTargetSizeDivisor();

		Int2 bmpSize = new(renderTargetSize, renderTargetSize);

		if (pageHeight > pageWidth)
			bmpSize.x = (int)(pageWidth / pageHeight * renderTargetSize);
		else
			bmpSize.y = (int)(pageHeight / pageWidth * renderTargetSize);

		Texture2D pageTexture = pdfDocument.Renderer.RenderPageToTexture(page, bmpSize.x, bmpSize.y);

		OnTextureContentReceived?.Invoke(pageTexture);
		lastPageRendered = CurrentPage.Value;
		
		// Make it clean when this content get's scaled larger than native resolution
		pageTexture.filterMode = FilterMode.Trilinear;
		pageTexture.anisoLevel = 8;

		// This ratio stongly depends on the order of operations.
		// At this point the original PDF (undownsampled) should be loaded, because we
		// Asked the pdf renderer for a texture of the right scale that is not too big for the PC (hopefully not too small).
		if (pageWidth <= 0 || pageHeight <= 0)
		{
			GetComponentInParent<BoardSizeController>()?.SetBoardRatio(1);
		}
		else
		{
			GetComponentInParent<BoardSizeController>()?.SetBoardRatio(pageWidth / pageHeight);
		}

		// The shared material is changed, so every renderer using it shows this page.
		GetComponent<MeshRenderer>().sharedMaterial.mainTexture = pageTexture;
		if (lastPageTexture != null && lastPageTexture != pageTexture)
			Destroy(lastPageTexture);
		lastPageTexture = pageTexture;

		dirty = false;
	}
}
