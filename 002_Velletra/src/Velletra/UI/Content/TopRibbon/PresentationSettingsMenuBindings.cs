/*
 * Drives the presentation settings menu. It builds the dropdown of video sources, starts streaming
 * whenever the selected source changes, previews the local user's video texture with a matching
 * aspect ratio, and lists the boards a stream can go to. Awake creates the bindings and
 * subscriptions, and OnDestroy removes them and releases the video hook. GetStreamOptions rebuilds
 * the dropdown on the main thread each time the component is enabled, AR mode changes or an
 * application stream's name changes.
 */
using Assets.SceneControllers;
using Assets.Scripts;
using Velletra.Base.Collections;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveApi;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.EngineConnector;
using Velletra.RtcCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Velletra.UI.Content.TopRibbon
{
	public class PresentationSettingsMenuBindings : MenuBindingsAttachment
	{
		#region Private fields

		/// <summary>
		/// False until the first GetStreamOptions rebuild completes. It is never set back to false.
		/// </summary>
		private readonly ISetting<bool> streamsLoaded = new Setting<bool>(false);

		private readonly Setting<Texture> streamTexture = new Setting<Texture>();
		/// <summary>
		/// (0,0,1,1) covers the whole texture. It is used whenever no texture is available.
		/// </summary>
		private readonly Setting<Rect> streamRect = new Setting<Rect>(new Rect(0, 0, 1, 1));

		/// <summary>
		/// The selected dropdown value: JSON of a video source, or null for "Nothing". Every change
		/// after Awake starts streaming from it.
		/// </summary>
		private readonly Setting<string> streamChanged = new Setting<string>();

		/// <summary>
		/// Name hooks on application streams. They are disposed and recreated on every rebuild, so
		/// hooks do not pile up.
		/// </summary>
		private readonly List<IDisposable> streamNameHooks = new List<IDisposable>();

		[SerializeField] private AspectRatioFitter ratioFitter;

		[SerializeField] private RectTransform imageContainer;

		private NotifyList<DropdownOption> streams;

		private IRegistrationHook<TextureWithUVs, int> userVidHook;

		private NotifyListTranslator<StreamDisplayComponent, PresentationStreamOption> mapper;
		private DesktopPersistentMenusData menusData;

		#endregion

		private void Awake()
		{
			// menusData exists only on devices with a screen. Otherwise StreamMenuOpen falls back
			// to a new false setting.
			if (DeviceInfo.Info.HasScreen)
			{
				menusData = Singletons.DesktopScenePointerContext().Get<DisplaySpaceDataContainer>().GetIfExists<DesktopPersistentMenusData>();
			}

			bools["StreamMenuOpen"] = menusData?.StreamMenuOpen ?? new Setting<bool>(false);

			// Wraps each stream surface as a list element. The mapper is disposed in OnDestroy.
			mapper = new NotifyListTranslator<StreamDisplayComponent, PresentationStreamOption>(StreamDisplayComponent.AllStreamSurfaces, streamBoard => new PresentationStreamOption(streamBoard));

			elementLists["StreamDestinations"] = mapper.Result;

			var current = Singletons.GlobalDataContainer().Get<DesiredStreamStateData>().DesiredBoardStream.Value?.ToJson();

			// This is set before StreamChangedOnChangedEvent is subscribed at the end of Awake, so
			// restoring the current stream here does not restart it.
			if (current != null)
				streamChanged.Value = current; // if a stream is toggled off/on, re-apply the stream to the new board

			streams = new NotifyList<DropdownOption>();

			dropdownItemLists["StreamOptions"] = streams;

			dropdownValues["StreamOptions"] = streamChanged;

			textures["UserPanelStreamIcon"] = new Setting<Texture>();

			bools["StreamsLoaded"] = streamsLoaded;

			textures["StreamImage"] = streamTexture;

			rects["StreamRect"] = streamRect;

			// Follows the local comm user's PresentationStreamActive flag and reads false while
			// there is no comm user.
			bools["Streaming"] = Singletons.SessionController().LocalCommUser.SubSettingReadonly(comm => comm?.PresentationStreamActive ?? new Setting<bool>(), false);

			var defaultStreamSize = new Vector2(350, 197);

			// Derived from the preview texture size, constrained against a default of 350x197.
			// With no texture the source size is zero.
			vectors["StreamSize"] = streamTexture.SizeOfTextureSetting(Vector2.zero)
			                                     .Translating(texSize => HelperFunctions.ConstrainTextureSizeToDefaults(texSize, defaultStreamSize));

			Singletons.SessionController().UsersController.LocalUser.ChangedEvent += LocalUserOnChangedEvent;

			Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.ChangedEvent += CurrentDisplayIs2DArOnChangedEvent;

			// The first local-user pass is deferred to the main thread and skipped if this
			// component was destroyed in the meantime.
			Singletons.Scheduler().ExecInMainThread(() =>
			{
				if (!HelperFunctions.NullOrDestroyed(this)) LocalUserOnChangedEvent(Singletons.SessionController().UsersController.LocalUser.Value, null);
			}, nameof(Awake));

			streamChanged.ChangedEvent += StreamChangedOnChangedEvent;
		}

		/// <summary>
		/// Spawns a stream board for the local user. If a camera manager exists but no camera is
		/// available, empty ids are used instead.
		/// </summary>
		public void AddStreamBoard(VelletraPointerEvent pointerEvent)
		{
			var ctx = pointerEvent.Context;

			var connId = Singletons.SessionController().UsersController.LocalUser.Value.User.ConnectionId;
			var userId = Singletons.SessionController().UsersController.LocalUser.Value.User.Id;

			//if local rig has no camera and local auto initiates on, user portal should show local texture without auto initiate
			if (Singletons.DeviceInitManager().Device.CameraResourceManager != null && !Singletons.DeviceInitManager().Device.CameraResourceManager.CameraAvailable.Value)
			{
				connId = "";
				userId = "";
			}

			//create button that shows in your scene
			FileSelection.SpawnButtonObject(new BoardsWithNoContentSplattable(new ContentTypeStreamboard(connId, userId)), ctx);
		}

		public void ToggleStreamMenu()
		{
			menusData.StreamMenuOpen.Toggle();
		}

		private void OnEnable()
		{
			GetStreamOptions();
		}

		private void OnDestroy()
		{
			mapper.Dispose();
			// Passing null releases the video hook and clears the preview before the
			// unsubscriptions.
			LocalUserOnChangedEvent(null, null);
			Singletons.SessionController().UsersController.LocalUser.ChangedEvent -= LocalUserOnChangedEvent;
			Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.ChangedEvent -= CurrentDisplayIs2DArOnChangedEvent;
			streamChanged.ChangedEvent -= StreamChangedOnChangedEvent;
		}

		/// <summary>
		/// Entering AR removes camera and smartphone options at once, then refetches. Leaving AR
		/// only refetches.
		/// </summary>
		private void CurrentDisplayIs2DArOnChangedEvent(bool isAr, bool oldValue)
		{
			if (isAr)
			{
				streams.RemoveAll(opt => HelperFunctions.NameRefersToCameraStream(opt.Name) || HelperFunctions.NameRefersToSmartStream(opt.Name));
			}

			GetStreamOptions();
		}

		private static void StreamChangedOnChangedEvent(string newValue, string oldValue)
		{
			HelperFunctions.StartStreamingFromString(newValue);
		}

		#region WebTex Overhaul

		/// <summary>
		/// Releases and unsubscribes the previous hook before taking one from the new user. It then
		/// applies the hook's current value at once instead of waiting for a change.
		/// </summary>
		private void LocalUserOnChangedEvent(SessionUserWrapper newValue, SessionUserWrapper oldValue)
		{
			if (userVidHook != null)
			{
				userVidHook.Release();

				userVidHook.Data.ChangedEvent -= DataOnChangedEvent;
			}

			userVidHook = null;

			if (newValue != null)
			{
				userVidHook = newValue.VideoTextureProvider.CreateHook();

				userVidHook.Request(1);

				userVidHook.Data.ChangedEvent += DataOnChangedEvent;

				DataOnChangedEvent(userVidHook.Data.Value, null);
			}
			else
			{
				DataOnChangedEvent(null, null);
			}
		}

		/// <summary>
		/// Sets the preview texture and UVs, then sizes the container. With no texture the target
		/// is a square of the container height, so a 400x200 container gives 200x200 and an aspect
		/// ratio of 1.
		/// </summary>
		private void DataOnChangedEvent(TextureWithUVs newTexture, TextureWithUVs oldValue)
		{
			// set the user stream texture, if you are not the user a player prefab will assume this texture
			streamTexture.Value = newTexture?.Texture;
			streamRect.Value = newTexture?.UVRect ?? new Rect(0, 0, 1, 1);

			var constRect = imageContainer.rect.size;

			var targetSize = new Vector2(constRect.y, constRect.y);

			if (newTexture?.Texture != null)
				targetSize = HelperFunctions.ForceSizeToAspectRatio(constRect, new Vector2(newTexture.Texture.width, newTexture.Texture.height), true);

			var newAspectRatio = targetSize.x / targetSize.y;

			ratioFitter.aspectRatio = newAspectRatio;
		}

		#endregion

		#region WebTex START

		/// <summary>
		/// The fetch callback's results are applied inside ExecInMainThread. The list is cleared
		/// and rebuilt from scratch, with "Nothing" first and a null value. Sources whose names
		/// start with "nothing" (any case) are skipped, so that entry is not duplicated.
		/// </summary>
		private void GetStreamOptions()
		{
			Singletons.SessionController().RtcContext.FetchVideoInputOptions(videoSources =>
			{
				Singletons.Scheduler().ExecInMainThread(() =>
				{
					foreach (var hook in streamNameHooks)
						hook.Dispose();

					streamNameHooks.Clear();

					streams.Clear();

					streams.Add(new DropdownOption(null, "Nothing"));

					foreach (var vs in videoSources)
					{
						if (!vs.Name.ToLowerInvariant().StartsWith("nothing"))
						{
							if (vs.Name.ToLowerInvariant().StartsWith("application"))
							{
								// An "application" source expands into one entry per application
								// stream option.
								if (!DeviceInfo.Info.HasAppStream) continue; // a device that can not screen share should not be adding that stream interface as an option

								foreach (var appOpt in Singletons.ApplicationStreamService().StreamOptions)
								{
									if (Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value && HelperFunctions.NameRefersToSmartStream(appOpt.Name.Value)) continue; // no smarthphones in ar mode

									// if we ever have more than 1 application streams, we need to split the string before the ':' and give it a new hook so that this updates as we create more streams
									streamNameHooks.Add(appOpt.Name.Hook(GetStreamOptions));

									// The option's value is an RtcInputSource serialized to JSON,
									// while the label is the application's display name.
									streams.Add(new DropdownOption(new RtcInputSource
									                               {
										                               Id = "Application",
										                               Name = $"Application: '{appOpt.Id}'" // needed so that the parse from json works in "StartStreamingFromString"
									                               }.ToJson(), appOpt.Name.Value));
								}
							}
							else
							{
								// Other sources are added with their own JSON and name, except
								// cameras while in AR mode.
								if (Singletons.GlobalDataContainer().Get<ArModeHandler>().InArMode.Value && HelperFunctions.NameRefersToCameraStream(vs.Name)) continue; // no cameras in ar mode

								streams.Add(new DropdownOption(vs.ToJson(), vs.Name));
							}
						}
					}

					streamsLoaded.Value = true;
				}, nameof(GetStreamOptions));
			});
		}

		/// <summary>
		/// List element for one stream destination surface. When its UI element is built, it hands
		/// the surface to that element's PresentationStreamEntry.
		/// </summary>
		private class PresentationStreamOption : IVelletraElement
		{
			private readonly StreamDisplayComponent component;
			public PresentationStreamOption(StreamDisplayComponent component)
			{
				this.component = component;
			}

			public void ElementBuilt(GameObject element)
			{
				element.GetComponent<PresentationStreamEntry>().Setup(component);
			}
		}

		#endregion
	}
}
