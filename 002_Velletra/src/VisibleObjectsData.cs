/*
 * Keeps an observable map from each visible object's id to a readable setting holding its dynamic
 * name. Adding an id that is already present, or removing one that is absent, does nothing.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;

public class VisibleObjectsData
{
    public IReadonlyNotifyDictionary<PropertyId, IReadonlySetting<string>> VisibleObjectData => visibleObjectData;
    private readonly NotifyDictionary<PropertyId, IReadonlySetting<string>> visibleObjectData = new NotifyDictionary<PropertyId, IReadonlySetting<string>>();

    
    public void AddObject(PropertyId id)
    {
        if (!visibleObjectData.ContainsKey(id))
        {
            visibleObjectData.Add(id, HelperFunctions.GetDynamicObjectName(id).Translating(v=>v));
        }
    }

    public void RemoteObject(PropertyId id)
    {
        if (visibleObjectData.ContainsKey(id))
        {
            visibleObjectData.Remove(id);
        }
    }
    
    public void ClearObjects()
    {
        visibleObjectData.Clear();
    }
}
