using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using UnityEngine;

namespace Velletra.UI.Content
{
	public enum LibraryFileType
	{
		Holo,
		Pdf,
		Image,
		Video,
		BuiltInObject,
		Script,
		Material,
		/// <summary>
		/// Unknown is last, so adding a type before it changes its number.
		/// </summary>
		Unknown
	}
	
	public interface ILibraryEntry
	{
		IReadonlySetting<Texture> Thumbnail { get; }
		IReadonlySetting<Texture> BackupThumbnail { get; }

		IReadonlySetting<string> Name { get; }
		/// <summary>
		/// Nullable, so an entry may have no creation date.
		/// </summary>
		IReadonlySetting<DateTime?> CreatedDate { get; }
		/// <summary>
		/// A long, so sizes past the int limit of 2,147,483,647 bytes still fit.
		/// </summary>
		IReadonlySetting<long> Size { get; }
		LibraryFileType Type { get; }
		IReadonlySetting<ObjectUsageEnum> LibraryUsage { get; }
		ObjectBucket ProviderId { get; }

		IReadonlySetting<string> UserCategory { get; }
		
		bool OwnedByLocalUser { get; }
		
		IReadonlySetting<Texture> SourceIcon { get; }
		IReadonlySetting<string> SourceTooltip { get; }
		/// <summary>
		/// Asynchronous, so await it rather than expecting the id immediately.
		/// </summary>
		Task<string> GetContentId();

		Dictionary<CustomDataObjectMetadataKey, CustomDataObjectMetadataValue> MetaMetadata { get; }
		
		string GetMetaValueForKey(string key);

		/// <summary>
		/// Check CanDelete before offering DeleteObject.
		/// </summary>
		IReadonlySetting<bool> CanDelete { get; }
		void DeleteObject();

		//This is an uncategorized, dev debug format, converted to JSON string, of the full dump of all metadata of the object. This is useful in the editor when wanting to see
		// all the metadata on an object; but hidden in full builds from the user for now
		string MetadataDump();
	}
	
	/// <summary>
	/// Catch-all type to make it extra clear if an object is from Users's, a Customer's (aka Client's), or Velletra' buckets.
	/// </summary>
	public enum ObjectBucket
	{
		User,
		Customer,
		System
	}
}
