/*
 * Keeps a render texture for a board's drawing surface, sized from the board's aspect ratio and
 * the current detail mode. It also passes annotation show, hide and count calls on to the
 * Annotation2dVisualizer on the same object. UpdateBoardSize only stores the width/height ratio;
 * the texture is rebuilt the next time NotifyBoardDetailModeChanged runs with a different mode or
 * ratio. Each rebuild assigns the new texture, or a transparent one when the mode is None, to the
 * child drawing surface's material. The texture is released on destroy and by session-exit
 * handlers.
 */
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using UnityEngine;

public class AnnotationSurfaceController : MonoBehaviour, IBoardLevelOfDetailReceiver
{
	public IReadonlySetting<CurrentRenderedModeEnum> RenderMode { get; private set; } = new Setting<CurrentRenderedModeEnum>(CurrentRenderedModeEnum.None);
	public IReadonlySetting<float> BoardRatio { get; private set; } = new Setting<float>(1.0f);
	public RenderTexture RenderTexture { get; private set; }


	/// <summary>
	/// Ratio the current texture was built for. It starts at 0, which differs from the default
	/// BoardRatio of 1, so an early notification rebuilds.
	/// </summary>
	private float currentTextureBoardRatio;
	
	public void UpdateBoardSize(float width, float height)
	{
		// A 0 by 0 board gives 0/0 = NaN, which is logged and replaced by 1 so the sizing code
		// below gets a usable ratio.
		float boardRatio = width / height;

		if (float.IsNaN(boardRatio))
		{
			DebugOutput.Error("Board Size Ratio is NaN!");
			boardRatio = 1;
		}
		((Setting<float>)BoardRatio).Value = boardRatio;
	}
	public void NotifyBoardDetailModeChanged(CurrentRenderedModeEnum toMode)
	{
		// If neither the mode nor the ratio has changed since the last build, the existing texture
		// is kept as is.
		if (RenderMode.Value != toMode || currentTextureBoardRatio != BoardRatio.Value)
		{
			RenderTexture toRelease = RenderTexture;
			if (toRelease != null)
			{
				HelperFunctions.ReleaseAndDestroy(toRelease);
			}

			RenderTexture = null;

			// Both values must be stored before CreateRenderTexture, because it reads RenderMode
			// and BoardRatio.
			currentTextureBoardRatio = BoardRatio.Value;
			((Setting<CurrentRenderedModeEnum>)RenderMode).Value = toMode;
			RenderTexture = CreateRenderTexture();
			// Every rebuild adds one more handler. At exit, each handler releases whichever
			// texture is current at that moment.
			Singletons.SessionController().OnSessionExit.Add(() =>
			{
				RenderTexture toRelease = RenderTexture;
				if (toRelease != null)
				{
					HelperFunctions.ReleaseAndDestroy(toRelease);
				}

				RenderTexture = null;
			});
			AssignRenderTextureToBoardRenderer();
		}
	}
	private void AssignRenderTextureToBoardRenderer()
	{
		Texture mainTexture = RenderTexture ?? Singletons.WellKnownAssets().transparentTexture;
		// sharedMaterial is the material shared by every renderer that uses it, so they all get
		// this texture.
		GetComponentInChildren<BoardDrawingSurfaceIdentifier>().GetComponent<Renderer>().sharedMaterial.mainTexture = mainTexture;
	}
	public RenderTexture CreateRenderTexture()
	{
		if (RenderMode.Value == CurrentRenderedModeEnum.None)
			return null;
		else
		{
			// Worked example for ratio 1.5 on a phone in LowRes: the nominal size is 3072x2048,
			// halved to 1536x1024, then quartered to 384x256, then divided by the graphics
			// setting's divisor.
			Int2 textureSize = GetRenderTargetNominalSizeBasedOnAspectRatio();

			if (DeviceInfo.Info.IsTablet || DeviceInfo.Info.IsPhone)
				textureSize /= 2;
			if (RenderMode.Value == CurrentRenderedModeEnum.LowRes)
				textureSize /= 4;
			textureSize /= UserSettings.Instance.GraphicSettingSelection.Value.GetRenderTargetSizeDivisor();


			RenderTexture rt = new RenderTexture(textureSize.x, textureSize.y, 0, RenderTextureFormat.ARGB32) { autoGenerateMips = true };
			// 8x MSAA is used only on non-tablet, non-phone devices outside LowRes; everywhere
			// else it is 1.
			rt.antiAliasing = DeviceInfo.Info.IsTablet || DeviceInfo.Info.IsPhone || RenderMode.Value == CurrentRenderedModeEnum.LowRes ? 1 : 8;
			rt.filterMode = FilterMode.Trilinear;

			return rt;
		}
	}
	/// <summary>
	/// Sets the shorter side to 2048, 1024 or 512 as the ratio becomes more extreme, and scales the
	/// other side by the ratio. For example, 3 gives 3072x1024, 0.75 gives 2048x2730, and exactly
	/// 1.0 falls to the 2048x2048 branch.
	/// </summary>
	public Int2 GetRenderTargetNominalSizeBasedOnAspectRatio()
	{
		Int2 retVal = new Int2(0, 0);

		if (BoardRatio.Value > 4.0f) //Damn, wide board
		{
			retVal.x = (int)(512 * BoardRatio.Value);
			retVal.y = 512;
		}
		else if (BoardRatio.Value > 2.0f)
		{
			retVal.x = (int)(1024 * BoardRatio.Value);
			retVal.y = 1024;
		}
		else if (BoardRatio.Value > 1.0f)
		{
			retVal.x = (int)(2048 * BoardRatio.Value);
			retVal.y = 2048;
		}
		else if (BoardRatio.Value > 0.5f)
		{
			retVal.x = 2048;
			retVal.y = (int)(2048 / BoardRatio.Value);
		}
		else if (BoardRatio.Value > 0.25f)
		{
			retVal.x = 1024;
			retVal.y = (int)(1024 / BoardRatio.Value);
		}
		else //Damn, tall narrow board
		{
			retVal.x = 512;
			retVal.y = (int)(512 / BoardRatio.Value);
		}

		return retVal;
	}

	public IReadonlySetting<BoardStateLive> CurrentBoardState { get; private set; } = new Setting<BoardStateLive>(new BoardStateFrame(0));
	public void ChangeBoardState(BoardStateLive bs)
	{
		((Setting<BoardStateLive>)CurrentBoardState).Value = bs;
	}

	/// <summary>
	/// Found lazily on first use. The three annotation methods need an Annotation2dVisualizer on
	/// the same GameObject.
	/// </summary>
	Annotation2dVisualizer surfaceVis;
	
	private void CacheSurfaceVis()
	{
		surfaceVis = GetComponent<Annotation2dVisualizer>();
	}
	public int GetAnnotationCount()
	{
		if (surfaceVis == null)
			CacheSurfaceVis();
		
		return surfaceVis.Annotation2ds.Count;
	}
	
	public void TurnOnAllAnnotations()
	{
		if (surfaceVis == null)
			CacheSurfaceVis();

		// Shows only the drawings the current board state marks visible, not every annotation.
		surfaceVis.ShowVisibleDrawings(CurrentBoardState.Value);
	}

	public void TurnOffAllAnnotations()
	{
		if (surfaceVis == null)
			CacheSurfaceVis();

		surfaceVis.HideAllDrawings();
	}

	void OnDestroy()
	{
		RenderTexture toRelease = RenderTexture;
		if (toRelease == null)
		{
			return;

		}
		HelperFunctions.ReleaseAndDestroy(toRelease);
	}
}
