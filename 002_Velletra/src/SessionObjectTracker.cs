using Velletra.Base.Collections;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds two maps keyed by shared id: SessionObjects for full session records, ObjLookup for any
/// tracked Unity object, including ones added through TrackObject that have no session record.
/// </summary>
public class SessionObjectTracker : MonoBehaviour
{
    Dictionary<PropertyId, SessionObject> SessionObjects = new Dictionary<PropertyId, SessionObject>();
    Dictionary<PropertyId, UnityEngine.Object> ObjLookup = new Dictionary<PropertyId, UnityEngine.Object>();

    /// <summary>
    /// Returns the live dictionary, so callers that change it change the tracker's own state.
    /// </summary>
    public Dictionary<PropertyId, SessionObject> AllSessionObjects()
    {
        return SessionObjects;
    }

    public void TrackObject(PropertyId id, UnityEngine.Object obj)
    {
        ObjLookup[id] = obj;
    }

    public void SetSessionObject(SessionObject obj)
    {
        SessionObjects[obj.objectId] = obj;
        // Keeps ObjLookup in step with SessionObjects so FindObjectWithId also finds session
        // objects.
        ObjLookup[obj.objectId] = obj.obj;
    }

    public void UntrackSessionObject(PropertyId idToRemove)
    {
        SessionObjects.Remove(idToRemove);
        ObjLookup.Remove(idToRemove);
    }

    //Basically just is an untracker (for prefab children that may or may not exist or have been found by the time this is called
    public void UnsetRootSessionObject(PropertyId idToRemove)
    {
        //When we unset an object, unset everything under that objectid as well
        foreach (var key in new List<PropertyId>(SessionObjects.Keys))
        {
            // Removes the root id itself and every id under it, e.g. removing abc also drops
            // abc/Boop and abc/Boop/Beep. Only keys in SessionObjects are checked, so ObjLookup
            // entries with no session record stay.
            if (PropertyId.IsChildOfOrEqual(key, idToRemove)) //this is a child, get rid of it
            {
                SessionObjects.Remove(key);
                ObjLookup.Remove(key);
            }
        }
    }

    public void ClearSessionObjects()
    {
        // Only SessionObjects is emptied; entries in ObjLookup remain.
        SessionObjects.Clear();
    }

    public List<SessionObject> With(Func<SessionObject, bool> successClause)
    {
        List<SessionObject> successObjects = new List<SessionObject>();
        SessionObjects.Values.ForEach(o =>
        {
            if (successClause(o))
            {
                successObjects.Add(o);
            }
        });
        return successObjects;
    }

    /// <summary>
    /// May return null if no owning id is found
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public PropertyId FindIdWithGameObject(GameObject obj)
    {
        if (obj == null)
        {
            return null;
        }

        //Given abc/Boop, could also be abc/Boop/Beep

        //find in dict
        // 1. See if game object exists, return
        foreach(var kvp in SessionObjects)
        {
            // An exact match wins before any walk up the hierarchy.
            if (kvp.Value.obj == obj)
            {
                return kvp.Key;
            }
        }
        
        //get parent
        RootObjectIdentifier parentRootObject = obj.GetComponentInAllParents<RootObjectIdentifier>();
        PropertyId parentId = null;
        // The check against obj itself stops the recursion from looping when obj carries the
        // RootObjectIdentifier.
        if (parentRootObject != null && parentRootObject.gameObject != obj)
        {
            //2. Find id with the thing it was attached to, and then go as far as possible
            parentId = FindIdWithGameObject(parentRootObject.gameObject);
        }

        // Anything under a BoardSizeController maps to the parent's "content" child id, e.g. abc
        // becomes abc/content.
        if (obj.GetComponentInAllParents<BoardSizeController>() != null)
        {
            //in board content
            if (parentId != null)
            {
                return parentId.Push("content");
            }
        }

        if(parentId != null)
        {
            // With no parent id found, the object is untracked and null is returned.
            return parentId; //when parenting new objects to eg a whiteboard, or a hand, they are considered part of that one root object
        }
        
        return null;
    }

    public GameObject FindGameObjectWithId(PropertyId id)
    {
        return FindSessionObjectWithId(id)?.obj;
    }

    public UnityEngine.Object FindObjectWithId(PropertyId id)
    {
        if (id != null && ObjLookup.TryGetValue(id, out var obj)) //this is the easy way, we can just get the object 
        {
            return obj;
        }

        return null;
    }

    /// <summary>
    /// Linear scan; with several ids mapped to one object, whichever comes first in the enumeration
    /// is returned.
    /// </summary>
    public PropertyId FindIdWithObject(UnityEngine.Object obj)
    {
        foreach(var kvp in ObjLookup)
        {
            if(kvp.Value == obj)
            {
                return kvp.Key;
            }
        }
        return null;
    }

    public SessionObject FindSessionObjectWithId(PropertyId id)
    {
        if (id != null && SessionObjects.TryGetValue(id, out var obj)) //this is the easy way, we can just get the object 
        {
            return obj;
        }

        return null;
    }

    public SessionObject FindSessionObjectWithGameObject(GameObject obj)
    {
        var id = FindIdWithGameObject(obj);
        // Null ids are rejected here so the dictionary lookup never gets a null key.
        if (id == null || !SessionObjects.ContainsKey(id)) {

            return null;
        }
        SessionObjects.TryGetValue(id, out var found);
        return found;
    }

    //could also just go to the session object and get opid
    public OperationIdLive FindOpIdWithObjectId(PropertyId id)
    {
        if (id != null && SessionObjects.TryGetValue(id, out var obj))
        {
            return obj.creationId;
        }

        return null;
    }
}
