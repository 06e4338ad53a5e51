/*
 * Keeps a watermark image and its display size in step with the customer's watermark address.
 * Awake subscribes to address changes and then runs the handler once for the current value. The
 * handler resolves the address against the live endpoint and loads the image, and a blank address
 * clears it. The watermark shows only when all the customer flags and the current room's flag
 * hold.
 */
using Velletra.Base.Settings;
using Velletra.Comm.Comm.RestApi;
using System.Threading.Tasks;
using UnityEngine;
using Velletra.EngineConnector;

namespace Velletra.UI.Content

{
	public class WaterMarkBindings : MenuBindingsAttachment
	{
		private Velletra.Base.Settings.IReadonlySetting<string> watermarkUrl;
		private Velletra.Base.Settings.ISetting<Texture2D> watermarkImage = new Velletra.Base.Settings.Setting<Texture2D>();
		private Velletra.Base.Settings.ISetting<Vector2> picSize = new Velletra.Base.Settings.Setting<Vector2>();

		private void Awake()
		{
			watermarkUrl = Singletons.NotifyController().Notify.CustomerInfo.Translating(ci => ci?.WatermarkUrl);

			this.textures["Watermark"] = watermarkImage;

			var watermarkEnabledForCustomer = Singletons.NotifyController().Notify.CustomerInfo.Translating(ci => ci?.HasWatermarkUrl == true && ci?.WatermarkEnabled == true && ci?.AllowedFeatures?.Contains("watermark") == true);
			// With no current room, the room flag is false, which hides the watermark.
			var watermarkEnabledForRoom = Singletons.GlobalDataContainer().Get<CurrentNotifyRoomDataContainer>().CurrentNotifyRoom.SubSettingReadonly(nr => nr?.WatermarkEnabled ?? new Velletra.Base.Settings.Setting<bool>(false));

			bools["ShowWatermark"] = Velletra.EngineConnector.HelperFunctions.AndSetting(watermarkEnabledForCustomer, watermarkEnabledForRoom);
			vectors["PicSize"] = picSize;

			watermarkUrl.ChangedEvent += WatermarkUrlOnChangedEvent;
			// Passing default as the old value covers a watermark address that is already present
			// when the menu wakes.
			WatermarkUrlOnChangedEvent(watermarkUrl.Value, default);
		}

		private void WatermarkUrlOnChangedEvent(string newvalue, string oldvalue)
		{
			var fullUrl = string.IsNullOrWhiteSpace(newvalue) ? null : Singletons.NotifyController().Notify.LiveEndpoint.GetUriForRemoteContent(newvalue);

			GetWatermark(fullUrl?.ToString());
		}

		private async void GetWatermark(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
			{
				watermarkImage.Value = null;
				return;
			}

			var img = await ServerContentSystem.Instance.WebImageStore.Request(path, "Watermark Url Update", new Velletra.Base.Settings.Setting<int>()).Task;

			//Skip if the watermark url was cleared while loading
			if (string.IsNullOrWhiteSpace(watermarkUrl.Value) || img == null)
				return;
			
			watermarkImage.Value = img.texture;

			var vect = new Vector2(400f, 400f);
			// ConstrainTextureSizeToDefaults fits the texture's size against a 400 by 400 default
			// before it is exposed as PicSize.
			picSize.Value = HelperFunctions.ConstrainTextureSizeToDefaults(new Vector2(Mathf.Abs(img.texture.width), Mathf.Abs(img.texture.height)), vect);
		}
	}
}
