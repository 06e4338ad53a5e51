/*
 * Collects the tags of the holding object during Initialize and answers tag queries with bool
 * settings. The named properties query fixed tag names. CanPickUp returns false when the object
 * cannot be found or has no PartDataContainer. Otherwise it returns true unless the object has the
 * "No Transform Changes" tag.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.Holo;
using UnityEngine;
using HelperFunctions = Velletra.EngineConnector.HelperFunctions;

public class TagTracker : DataContainerData, IInitializedData
{
	private Dictionary<string, IReadonlySetting<bool>> cachedTrackers = new Dictionary<string, IReadonlySetting<bool>>();

	NotifyList<string> tags = new NotifyList<string>();
	
	public IReadonlySetting<bool> ForcePickupHandle => HasTag("Force Pickup Handle");
	public IReadonlySetting<bool> NoTransformEditing => HasTag("No Transform Changes");
	public IReadonlySetting<bool> NoMaterialEditing => HasTag("No Material Changes");
	
	public IReadonlySetting<bool> HasTag(string tag)
	{
		// Caching means each tag name always gets back the same setting instance.
		if (!cachedTrackers.ContainsKey(tag))
		{
			cachedTrackers[tag] = tags.HasValueSetting(tag);	
		}

		return cachedTrackers[tag];
	}

	public void Initialize()
	{
		// If no HoloComponentAccessor is found, or it has no tagged components, an empty list is
		// used and no tags are added.
		foreach (var tag in HelperFunctions.GetComponentInAllParents<HoloComponentAccessor>(dataConainerObject)
			         ?.TaggedComponents?.GetByObject(dataConainerObject.gameObject) ?? new List<string>())
		{
			tags.Add(tag);
		}
	}

	public static bool CanPickUp(PropertyId id)
	{
		var go = Singletons.SessionObjectTracker().FindGameObjectWithId(id);
		if (go?.GetComponent<PartDataContainer>() == null)
			return false;

		return !go.GetComponent<PartDataContainer>().Get<TagTracker>().NoTransformEditing.Value;
	}
}
