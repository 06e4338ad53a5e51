using Newtonsoft.Json;
using ReadyPlayerMe;
using System;
using System.Collections;
using System.IO;
using Velletra.Base.Core;
using Velletra.Base.Settings;
using Velletra.Base.Serialization;
using Velletra.Comm.Comm;
using UnityEngine;
using Task = System.Threading.Tasks.Task;

namespace Velletra.Avatar
{
	/// <summary>
	/// Loads an avatar as a chain of callbacks: URL, then metadata, then a cached or downloaded
	/// glb, then import, then rigging. Failures raise OnFailedEventHandler.
	/// </summary>
	public class ReadyPlayerMeConversion
	{
		private string avatarUrl;
		private AvatarUri avatarUri;
		private AvatarMetadata avatarMetadata;

		private readonly ReadyPlayerMe.MetadataDownloader metadataDownloader;

		private const string BONE_HIPS = "Hips";
		private const string BONE_ARMATURE = "Armature";

		public ReadyPlayerMeConversion()
		{
			metadataDownloader = new ReadyPlayerMe.MetadataDownloader();
		}

		private Action<FailureType, string> OnFailed { get; set; }
		public event EventHandler<FailureEventArgs> OnFailedEventHandler;

		public event EventHandler<ReadyPlayerMe.CompletionEventArgs> OnCompleted;

		private GltfUtilityAvatarImporter AvatarImporter { get; set; }

		private void Failed(FailureType type, string message)
		{
			OnFailedEventHandler?.Invoke(this, new FailureEventArgs()
			{
				Type = type,
				Url = avatarUrl,
				Message = message
			});
		}

		/// <summary>
		/// Set destinationRoot, id and trackedId before calling. ImportModel, PrepareAvatar and the
		/// completion event read them.
		/// </summary>
		public void LoadAvatar(string url)
		{
			avatarUrl = url;
			ProcessUrl(url);
		}

		/// <summary>
		/// Processes the RPM model URL to convert it to the expected glb format.
		/// </summary>
		/// <param name="url">The RPM avatar URL from web paste field or from the button.</param>
		private void ProcessUrl(string url)
		{
			new UrlProcessor()
			{
				OnFailed = Failed,
				OnCompleted = (uri) =>
				{
					avatarUri = uri;
					// Metadata paths come from avatarUri, so the metadata is fetched only after
					// URL processing succeeds.
					DownloadMetadata();
				}
			}.Create(url);
		}

		/// <summary>
		/// Download the avatar metadata before downloading the avatar
		/// </summary>
		private void DownloadMetadata()
		{
			metadataDownloader.OnFailed = Failed;
			metadataDownloader.OnCompleted = MetadataDownloaded;

			metadataDownloader.Download(avatarUri.MetadataUrl).Run();
		}

		/// <summary>
		/// Compares the metadata's last modified value with the cached one, if it is unchanged load model from cache
		/// </summary>
		/// <param name="metadata">Metadata object.</param>
		private void MetadataDownloaded(AvatarMetadata metadata)
		{
			avatarMetadata = metadata;
			var cachedMetadata = metadataDownloader.LoadFromFile(avatarUri.LocalMetadataPath);

			// The cache is used only when LastModified matches and the cached entry is marked valid.
			// Otherwise the new metadata is saved before the download, so the next load has something to compare against.
			if (metadata.LastModified == cachedMetadata.LastModified && cachedMetadata.IsValid)
			{
				LoadModelFromCache();
			}
			else
			{
				metadataDownloader.SaveToFile(metadata, avatarUri.Guid, avatarUri.LocalMetadataPath, false);
				DownloadModel();
			}
		}

		/// <summary>
		/// Loads the glb model from the cached file path.
		/// </summary>
		private void LoadModelFromCache()
		{
			var data = StreamExtensions.FileToBytes(avatarUri.LocalModelPath);
			// A null read falls back to downloading the model again.
			if (data != null)
			{
				ImportModel(data.GetBuffer());
			}
			else
			{
				DownloadModel();
			}
		}

		private IEnumerator CheckForValidity(AvatarMetadata metadata)
		{
			bool valid = false;
			while (valid != true)
			{
				var cachedMetadata = metadataDownloader.LoadFromFile(avatarUri.LocalMetadataPath);

				if (cachedMetadata.IsValid)
				{
					valid = true;
					yield return null;
				}

				yield return new WaitForSeconds(5);
			}
		}
		
		/// <summary>
		/// Downloads the glb model from the URL. If download is failed, calls Failed method.
		/// </summary>
		private void DownloadModel()
		{
			var downloader = new AvatarDownloader()
			{
				OnFailed = Failed,
				OnCompleted = (bytes) =>
				{
					ValidateCacheForAvatar();
					ImportModel(bytes);
				},
			};

			// The model is written to LocalModelPath so that a later load with unchanged
			// LastModified can read it from cache.
			downloader.DownloadIntoFile(avatarUri.ModelUrl, avatarUri.Guid, avatarUri.LocalModelPath).Run();
		}

		/// <summary>
		/// Sets up the GltfUtility importer settings and starts the import process
		/// </summary>
		/// <param name="avatarBytes">Avatar data array</param>
		private void ImportModel(byte[] avatarBytes)
		{
			// Reuses AvatarImporter when it is set. Otherwise a new importer is created for each
			// import.
			var importer = AvatarImporter ?? new GltfUtilityAvatarImporter();

			importer.destinationRoot = destinationRoot;
			importer.OnFailed = Failed;
			importer.OnCompleted = PrepareAvatar;
			importer.Import(avatarBytes);
		}

		private void PrepareAvatar(GameObject avatar)
		{
			// worldPositionStays is false, so the imported local pose is kept relative to
			// destinationRoot.
			avatar.transform.SetParent(destinationRoot.transform, false);
			ProcessAvatar(avatar, avatarMetadata);
		}

		private void ValidateCacheForAvatar()
		{
			avatarMetadata.IsValid = true;
			string newMetadataJson = JsonConvert.SerializeObject(avatarMetadata);
			File.WriteAllText(avatarUri.LocalMetadataPath, newMetadataJson);
		}

		/// <summary>
		/// Adds the armature bone and, for full body avatars, the animator, then reports completion.
		/// </summary>
		/// <param name="avatar">Avatar GameObject.</param><param name="avatarMetadata">The avatar metadata.</param>
		private void ProcessAvatar(GameObject avatar, AvatarMetadata avatarMetadata)
		{
			try
			{

				// Add the Armature if it doesn't exist
				if (avatar.transform.Find(BONE_ARMATURE) == null)
				{
					AddArmatureBone(avatar);
				}

				// Setup the Animator, if we have a Full Body avatar
				if (avatarMetadata.BodyType == BodyType.FullBody)
				{
					SetupAnimator(avatar, avatarMetadata.OutfitGender);
				}

				OnCompleted?.Invoke(this, new CompletionEventArgs()
				{
					Avatar = avatar,
					Url = avatarUrl,
					Metadata = avatarMetadata,
					parent = destinationRoot,
					trackedId = trackedId,
					id = id
				});

			}
			catch (Exception ex)
			{
				string message = "Avatar postprocess failed. " + ex.Message;
				Failed(FailureType.AvatarPostProcessError, message);
			}

			// This runs even when post-processing throws, so materials are set opaque either way.
			SetCorrectMaterialTransparency(avatar);
		}

		private void SetCorrectMaterialTransparency(GameObject avatar)
		{
			// These edits go to the shared materials, so they affect every renderer that uses the
			// same material.
			var rendList = avatar.GetComponentsInChildren<Renderer>();
			foreach (var rend in rendList) {
				foreach (var mat in rend.sharedMaterials) {
					mat.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
					mat.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.Zero);
					mat.SetInt("_Surface", 0);
					mat.SetInt("_Zwrite", 1);
					mat.SetInt("_BlendMode", 0);
				}
			}
		}

		/// <summary>
		/// When avatar model is downloaded on runtime, there is no Armature bone nor root bone.
		/// This method adds the Armature bone.
		/// </summary>
		private void AddArmatureBone(GameObject avatar)
		{
			// Builds the hierarchy avatar/Armature/Hips. If there is no direct child named Hips,
			// the dereference throws and the catch in ProcessAvatar handles it.
			var Armature = new GameObject() { name = BONE_ARMATURE, transform = { parent = avatar.transform } };
			avatar.transform.Find(BONE_HIPS).parent = Armature.transform;
		}

		/// <summary>
		/// When avatar model is downloaded on runtime, there is no animator component.
		/// Creates animator component responds to male/female animation.
		/// </summary>
		/// <param name="avatar">Load avatar gameObject</param>
		/// <param name="gender">Avatar wearer gender; male or female</param>
		private void SetupAnimator(GameObject avatar, OutfitGender gender)
		{
			var animator = avatar.AddComponent<Animator>();
			// Any gender other than Masculine gets the female rig.
			animator.avatar = gender == OutfitGender.Masculine
				? Singletons.WellKnownAssets().RpmMale
				: Singletons.WellKnownAssets().RpmFemale;

			animator.runtimeAnimatorController = Singletons.WellKnownAssets().RiggedAnimatorController;
		}

		internal Velletra.Comm.Comm.LocalTypes.AvatarSelectionDataLive id;
		internal GameObject destinationRoot;
		internal IReadonlySetting<Velletra.Comm.Comm.LocalTypes.AvatarSelectionDataLive> trackedId;
	}
}
