/*
 * Provider contract exposing library entries keyed by string, plus a shutdown hook.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Velletra.UI.Content
{
	public interface ILibraryProvider
	{
		IReadonlyNotifyDictionary<string, ILibraryEntry> Entries { get; }
		
		void Shutdown();
	}
}
