/*
 * Binds one capture option to a menu tile. Setup publishes the option's thumbnail, id, whether
 * capture is possible and, if not, a reason. Capture later asks the capturer to capture that id
 * and hands the result to the callback given to Setup. Until Setup has run, Capture does nothing.
 */
using System;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.EngineConnector;

namespace Velletra.UI.Content
{
	public class CaptureMenuEntryBindings : MenuBindingsAttachment
	{
		private CaptureOption option;
		private IMultiCapturer capturer;

		private Action<string> handleSuccessfulCapture;
		
		public void Setup(CaptureOption option, IMultiCapturer capturer, Action<string> handleSuccessfulCapture)
		{
			this.option = option;
			this.capturer = capturer;
			this.handleSuccessfulCapture = handleSuccessfulCapture;
			
			textures["CaptureImage"] = new Setting<UnityEngine.Texture>(option.Thumbnail?.texture);
			
			strings["CaptureTileName"] = new Setting<string>(option.Id);

			var flipValue = new Setting<bool>(false);
			bools["Flip"] = flipValue;
			// Only the Capturing availability enables capture; every other value leaves CanCapture
			// false.
			bools["CanCapture"] = new Setting<bool>(option.Availability == Velletra.RtcCommon.ECaptureAvailability.Capturing);

			// Stays empty for every availability other than Minimized and Obscured, so a
			// capturable tile shows no message.
			var disabledMsg = new Setting<string>("");
			if (option.Availability == Velletra.RtcCommon.ECaptureAvailability.Minimized)
				disabledMsg.Value = "The windows is minimized.  Expand it and refresh to capture.";
			else if (option.Availability == Velletra.RtcCommon.ECaptureAvailability.Obscured)
				disabledMsg.Value = "The window is obscured.  Move to the foreground and refresh to capture.";
			
			strings["CannotCaptureMsg"] = disabledMsg;
		}

		public void Capture()
		{
			if (option == null || capturer == null)
				return;
			
			DoCapture(option.Id, capturer);
		}

		/// <summary>
		/// Being async void, this returns to the caller at once and nothing awaits it, so a failure
		/// in the capture or in the callback is caught and logged here.
		/// </summary>
		private async void DoCapture(string id, IMultiCapturer capturer)
		{
		    try
		    {
					var res = await capturer.Capture(id);
					handleSuccessfulCapture.Invoke(res);
		    }
		    catch (Exception e)
		    {
					DebugOutput.Error($"Error during CaptureMenuEntryBindings.DoCapture: {e}");	
		    }
		}
	}
}
