/*
 * Drives a stream board's scale, overlay text and presenter status from the user that
 * StreamDisplayComponent reports as broadcasting. ContentPostLoadSetup subscribes to the
 * broadcaster setting and runs the change handler once with the current value. Each broadcaster
 * change moves the video-source, presentation-state and video-texture subscriptions from the old
 * user to the new one and requests a quality level. Shutdown undoes these subscriptions and
 * releases the texture hook. Level-of-detail changes re-request quality on the current hook.
 */
using Assets.ObjectControllers;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using TMPro;
using UnityEngine;
using UserSettings = Velletra.EngineConnector.UserSettings;

public class StreamBoardUiController : MonoBehaviour, IContentPostLoadSetup, IBoardLevelOfDetailReceiver
{
	public TextMeshProUGUI StreamOverlayText;
	
	public void ContentPostLoadSetup()
	{
		var sdc = GetComponent<StreamDisplayComponent>();
		sdc.BroadcastingUser.ChangedEvent += BroadcastingUserChanged;
		BroadcastingUserChanged(sdc.BroadcastingUser.Value, null);
	}
	
	public void Shutdown()
	{
		var sdc = GetComponent<StreamDisplayComponent>();
		sdc.BroadcastingUser.ChangedEvent -= BroadcastingUserChanged;
		// Removes the current broadcaster's own event handlers, which BroadcastingUserChanged
		// attached, before the hook is released below.
		if (GetComponent<StreamDisplayComponent>()?.BroadcastingUser?.Value != null)
		{
			GetComponent<StreamDisplayComponent>().BroadcastingUser.Value.User.ActiveVideoSource.ChangedEvent -= LiveVideoSourceOnChangedEvent;
			GetComponent<StreamDisplayComponent>()
				.BroadcastingUser.Value.User.PresentationStreamActive.ChangedEvent -= PresentationStateOnChangedEvent;
		}

		if (userVidHook != null)
		{
			userVidHook.Data.ChangedEvent -= TextureOnChangedEvent;
			userVidHook.Release();
		}

		userVidHook = null;
	}

	/// <summary>
	/// Registration on the broadcaster's video texture. It is replaced on every broadcaster change,
	/// released on Shutdown, and null while no one broadcasts.
	/// </summary>
	private IRegistrationHook<TextureWithUVs, int> userVidHook;
	
	private void BroadcastingUserChanged(SessionUserWrapper newValue, SessionUserWrapper oldValue)
	{
		if (oldValue != null)
		{
			oldValue.User.ActiveVideoSource.ChangedEvent -= LiveVideoSourceOnChangedEvent;
			oldValue.User.PresentationStreamActive.ChangedEvent -= PresentationStateOnChangedEvent;
			if (userVidHook != null)
			{
				userVidHook.Data.ChangedEvent -= TextureOnChangedEvent;
				userVidHook.Release();
			}

			userVidHook = null;
		}

		if (newValue != null)
		{
			newValue.User.ActiveVideoSource.ChangedEvent += LiveVideoSourceOnChangedEvent;
			newValue.User.PresentationStreamActive.ChangedEvent += PresentationStateOnChangedEvent;
			userVidHook = newValue.VideoTextureProvider.CreateHook();
			userVidHook.Data.ChangedEvent += TextureOnChangedEvent;
			userVidHook.Request(CalcDesiredVidQuality());
		}

		// Runs the handlers directly so text and scale match the new broadcaster at once. With no
		// broadcaster, this sets the overlay to "No Presentation Active.".
		LiveVideoSourceOnChangedEvent(
			newValue?.User?.ActiveVideoSource?.Value, 
			newValue?.User?.ActiveVideoSource?.Value
			);

		TextureOnChangedEvent(
			userVidHook?.Data?.Value,
			null
			);
	}
	
	private void TextureOnChangedEvent(TextureWithUVs newValue, TextureWithUVs oldValue)
	{
		// Ignores updates once this object is destroyed or while no texture is present, so the
		// last scale stays.
		if (transform.NullOrDestroyed() || (newValue?.Texture).NullOrDestroyed())
		{
			return;
		}
		
		//Resize to aspect ratio based on the 'length dimension' constant.
		var sampleToUse = HelperFunctions.ConstrainTextureSizeToDefaults(new(newValue?.Texture.width ?? 0, newValue?.Texture.height ?? 0), new(defaultRatio * defaultHeight, defaultHeight));
		
		//Estalish this scale
		var s = new Vector3(sampleToUse.x, 1.0f, sampleToUse.y);

		// The constrained width goes to x and height to z, both divided by ten, while y stays 0.1.
		transform.localScale = s * 0.1f;
	}

	/// <summary>
	/// With these defaults, the fallback size passed in is about 2.67 wide by 1.5 high.
	/// </summary>
	const float defaultHeight = 1.5f;
	const float defaultRatio = 16f / 9f;

	public IReadonlySetting<string> PresenterStatus = new Setting<string>();

	private void PresentationStateOnChangedEvent(bool newvalue, bool oldvalue)
	{
		SetSourceText();
	}

	private void LiveVideoSourceOnChangedEvent(RtcInputSource newValue, RtcInputSource oldValue)
	{
		SetSourceText();
	}
	
	private void SetSourceText()
	{
		if (transform.NullOrDestroyed())
		{
			return;
		}
		
		var board = transform.GetComponentInParent<BoardSizeController>();
		if (board?.Board == null)
		{
			return;
		}
		
		var sdc = GetComponent<StreamDisplayComponent>();
		var bu = sdc.BroadcastingUser;  
		StreamOverlayText.transform.localPosition = new(0, 0, 1);
		// The overlay shows when no one broadcasts, when presentation is off, or when the active
		// source id is "black".
		StreamOverlayText.gameObject.SetActive( bu.Value == null || bu.Value.User.ActiveVideoSource.Value.Id == "black" || !bu.Value.User.PresentationStreamActive.Value);

		if (bu.Value != null)
		{
			var comm = bu.Value.User;
			if (!comm.PresentationStreamActive.Value)
			{
				StreamOverlayText.text = "No Presentation Active.";
				// The public setting is read-only, so writes go through the concrete Setting it
				// was created as.
				PresenterStatus.As<Setting<string>>().Value = "Presenter: None";
			}
			else if (comm.ActiveVideoSource.Value.Id != "black")
			{
				StreamOverlayText.text = "";
				PresenterStatus.As<Setting<string>>().Value = "Presenter: " + comm.User.UserData.Value.GetVisibleName();
			}
			else
			{
				// Presentation is on but the source is "black", meaning the presenter has picked
				// no stream yet.
				StreamOverlayText.text = comm.User.UserData.Value.GetVisibleName() + " has not yet selected a stream to Present.";
				PresenterStatus.As<Setting<string>>().Value = "Presenter: " + comm.User.UserData.Value.GetVisibleName();
			}
		}
		else
		{
			
			StreamOverlayText.text = "No Presentation Active.";
			PresenterStatus.As<Setting<string>>().Value = "Presenter: None";
		}
	}

	private CurrentRenderedModeEnum currentBoardDetail = CurrentRenderedModeEnum.LowRes;

	/// <summary>
	/// Stores the mode and re-requests at once. Without a broadcaster the hook is null, so the mode
	/// only takes effect at the next broadcaster change.
	/// </summary>
	public void NotifyBoardDetailModeChanged(CurrentRenderedModeEnum mode)
	{
		currentBoardDetail = mode;
		userVidHook?.Request(CalcDesiredVidQuality());
	}

	/// <summary>
	/// Lower numbers mean higher quality: full resolution gives 0, low gives 2, none gives 3, and
	/// any other mode gives 2.
	/// </summary>
	private int CalcDesiredVidQuality()
	{
		switch (currentBoardDetail)
		{
			case CurrentRenderedModeEnum.FullRes:
				return 0;
			case CurrentRenderedModeEnum.LowRes:
				return 2;
			case CurrentRenderedModeEnum.None:
				return 3;
		}

		return 2;
	}
}
