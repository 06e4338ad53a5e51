/*
 * Publishes a session object's thumbnail for menu bindings: the thumbnail texture, a has-thumbnail
 * flag, a vertical-flip flag and a placeholder icon. Setup looks the object up by id and, when it
 * has an ObjectTypeIdentifier, runs ObjectTypeOnChangedEvent now and again on each type change.
 * That handler picks the placeholder and wires a texture source by type: the broadcasting user's
 * video feed for stream boards, the drawing surface's material for whiteboards, or a server
 * content thumbnail for content types. Subscriptions that must be undone are queued in
 * destroyActions, which Dispose runs.
 */
using System;
using System.Collections.Generic;
using Velletra.Base.Scheduler;
using Velletra.Base.Settings;
using Velletra.Base.Collections;
using Velletra.EngineConnector;
using UnityEngine;
using Assets.Scripts;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;

namespace Velletra.UI.Content
{
	public class ObjectThumbnailBindings : MenuBindingsAttachment, IDisposable
	{
		/// <summary>
		/// Current thumbnail; HasThumbnail is derived from it, so any source that sets it also
		/// updates that flag.
		/// </summary>
		private readonly Setting<Texture> texture = new Setting<Texture>();
		private readonly Setting<Texture> placeholderTexture = new Setting<Texture>();
		/// <summary>
		/// Set from the video feed's UV rectangle; only the stream board path writes it.
		/// </summary>
		private readonly Setting<bool> flipThumbnail = new Setting<bool>(false);
		/// <summary>
		/// Undo steps registered by the type handlers, run and cleared by Dispose.
		/// </summary>
		private readonly List<Action> destroyActions = new List<Action>();
		private PropertyId id;
		private GameObject rootOb;
		private ObjectTypeIdentifier ident;

		/// <summary>
		/// If the object is missing or has no type identifier, all four keys still get fixed empty
		/// or false settings, so the menu never finds a key missing.
		/// </summary>
		public void Setup(PropertyId id)
		{
			rootOb = Singletons.SessionObjectTracker().FindGameObjectWithId(id);
			ident = rootOb?.GetComponent<ObjectTypeIdentifier>();

			this.id = id;
			if (ident != null)
			{
				ident.ObjectType.ChangedEvent += ObjectTypeOnChangedEvent;
				// Runs the handler for the current type straight away so the placeholder and
				// texture source exist before any change; the handler never reads the old value
				// passed here.
				ObjectTypeOnChangedEvent(ident.ObjectType.Value, ObjectTypeIdentifier.MenuType.downloading);

				textures["Thumbnail"] = texture;
				bools["HasThumbnail"] = texture.Translating(tex => tex != null);
				bools["FlipThumbnail"] = flipThumbnail;
				textures["PlaceholderThumbnail"] = placeholderTexture;
			}
			else
			{
				textures["Thumbnail"] = new Setting<Texture>(null);
				bools["HasThumbnail"] = new Setting<bool>(false);
				bools["FlipThumbnail"] = new Setting<bool>(false);
				textures["PlaceholderThumbnail"] = new Setting<Texture>(null);
			}
		}

		private void ObjectTypeOnChangedEvent(ObjectTypeIdentifier.MenuType newvalue, ObjectTypeIdentifier.MenuType oldvalue)
		{
			// The type decides both the placeholder icon and the live source; types not matched
			// below leave both unset.
			if(newvalue == ObjectTypeIdentifier.MenuType.userBoard)
			{
				placeholderTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("icn_userboard");
			}
			else if (newvalue == ObjectTypeIdentifier.MenuType.streamBoard)
			{
				placeholderTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("icn_streamboard");

				// The true argument makes the search include inactive children.
				var stream = rootOb.GetComponentInChildren<StreamDisplayComponent>(true);
				var bu = stream?.BroadcastingUser;
				// vidHook is captured by TrackUser, so each call first releases the previous
				// user's hook before hooking the new user.
				IRegistrationHook<TextureWithUVs, int> vidHook = null;
				void TrackUser(SessionUserWrapper value, SessionUserWrapper oldValue)
				{
					vidHook?.Release();
					vidHook = null;

					if (value != null)
					{
						vidHook = value.VideoTextureProvider.CreateHook();
						vidHook.Request(3); //we skip 3 frames at 60fps to give a lower frequency update to the live thumbnail display

						vidHook.Data.ChangedEvent += NewValue;

						// If the new user's feed already has a frame, show it now; otherwise clear
						// the thumbnail so the previous user's frame is not left showing.
						if (vidHook.Data.Value?.Texture != null)
							NewValue(vidHook.Data.Value, null);
						else 
							TextureReceived(null); // Clear 
					}
				}

				bu.ChangedEvent += TrackUser;
				// On dispose, TrackUser(null, null) releases the current hook and only then is the
				// handler detached.
				destroyActions.Add(() =>
				{
					TrackUser(null, null);
					bu.ChangedEvent -= TrackUser;
				});
				// Starts tracking whoever is broadcasting now; later changes arrive through the
				// handler above.
				TrackUser(bu.Value, null);

			}
			else if (newvalue == ObjectTypeIdentifier.MenuType.whiteboard)
			{
				placeholderTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("icn_whiteboard");

				var rendererObj = rootOb.GetComponentInChildren<Annotation2dVisualizer>(true);

				void UpdateTextures(PropertyId key, OpInfo<OpCreate2dAnnotationLive> item) // the texture is resent whenever an entry is added
				{
					// The material read is moved to the main thread and skipped if the visualizer
					// or its object was destroyed before it runs.
					Singletons.Scheduler().ExecInMainThread(() =>
					{
						if(!rendererObj.NullOrDestroyed() && !rendererObj.gameObject.NullOrDestroyed())
						{
							// The thumbnail is the _MainTex of the drawing surface's shared
							// material, so it shows the board as drawn.
							var texture = rendererObj.GetComponentInChildren<BoardDrawingSurfaceIdentifier>().GetComponent<MeshRenderer>()
								?.sharedMaterial?.GetTexture("_MainTex");

							TextureReceived(texture);
						}
					}, "ObjectTypeOnChangedEvent");
				}
				rendererObj.Annotation2ds.ItemAddedEvent += UpdateTextures;
				destroyActions.Add(() =>
				{
					rendererObj.Annotation2ds.ItemAddedEvent -= UpdateTextures;
				});
				// Called once with nulls to pick up the texture already on the board; the
				// arguments are not read.
				UpdateTextures(null, null);

			}
			else if(newvalue == ObjectTypeIdentifier.MenuType.rootPart || newvalue == ObjectTypeIdentifier.MenuType.image ||
				newvalue == ObjectTypeIdentifier.MenuType.arTracker || newvalue == ObjectTypeIdentifier.MenuType.pdf || 
				newvalue == ObjectTypeIdentifier.MenuType.video)
			{
				if (newvalue == ObjectTypeIdentifier.MenuType.rootPart)
					placeholderTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("icn_perspective");
				else if (newvalue == ObjectTypeIdentifier.MenuType.arTracker)
					placeholderTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("icn_AR_Marker");
				else if (newvalue == ObjectTypeIdentifier.MenuType.video)
					placeholderTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("icn_streamboard");
				else
					placeholderTexture.Value = AssetsAccessor.Images.Instance.StringToTexture("icn_whiteboard");

				// The content id comes from the object's create command, whose type is taken as a
				// ContentTypeId.
				var contentId = (Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(id).ObjectType as ContentTypeId).ContentId;
				SetupThumbnail(contentId);
			}
		}

		/// <summary>
		/// Awaits the content listener, then wraps it; both the live thumbnail and its binding are
		/// disposed when this component is destroyed.
		/// </summary>
		private async void SetupThumbnail(string contentId)
		{
			ServerContentThumbnailLive thumb = new ServerContentThumbnailLive(await Singletons.NotifyController().Notify.ObjectsSystem.StartListeningSpecificAsync(contentId), null);
			thumb.DisposeOnDestroy(this);
			thumb.Thumbnail.Bind(TextureReceived).DisposeOnDestroy(this);
		}

		private void NewValue(TextureWithUVs newValue, TextureWithUVs d)
		{
			TextureWithUVsReceived(newValue);
		}

		/// <summary>
		/// Moves the assignment onto the main thread; the UV path below sets the value directly.
		/// </summary>
		private void TextureReceived(Texture tex)
		{
			Singletons.Scheduler().ExecInMainThread(() => texture.Value = tex, "TextureReceived");
		}

		private void TextureWithUVsReceived(TextureWithUVs texuvs)
		{
			if (texuvs == null)
				texture.Value = null;
			else
			{
				texture.Value = texuvs.Texture;
				// A negative UV height means the image is upside down, so the UI is told to flip
				// it.
				flipThumbnail.Value = texuvs.UVRect.size.y < 0;
			}
		}

		/// <summary>
		/// Detaches from type changes, runs the queued undo steps, then clears them so a second
		/// Dispose does not run them again.
		/// </summary>
		public void Dispose()
		{
			if (ident != null)
				ident.ObjectType.ChangedEvent -= ObjectTypeOnChangedEvent;
			foreach (var act in destroyActions)
				act();

			destroyActions?.Clear();
		}
	}
}
