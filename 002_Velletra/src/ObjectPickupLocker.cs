/*
 * Keeps a global record of locked objects. Networked objects are tracked by PropertyId, collected
 * from every session user's ClaimedObjects. Local GameObjects are kept in their own list. Callers
 * get a cached bool setting per object through PickedUpSetting, and each add or remove on either
 * list recomputes that object's setting. Setup must run once the session controller exists. It
 * wires the list and user events, then replays users and entries that already exist. Shutdown
 * unhooks the user events and withdraws each user's claims, but leaves the lock-list handlers
 * attached.
 */
using System.Collections.Generic;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using UnityEngine;

public static class ObjectPickupLocker
{
    public static NotifyList<PropertyId> LockedObjects = new();
    public static NotifyList<GameObject> LockedLocalObjects = new();
    /// <summary>
    /// Entries are created lazily by PickedUpSetting, and this class never removes them.
    /// </summary>
    public static Dictionary<PropertyId, IReadonlySetting<bool>> LockedObjectSettings = new();
    public static Dictionary<GameObject, IReadonlySetting<bool>> LockedLocalObjectSettings = new();

    public static void Setup()
    {
        LockedLocalObjects.ItemAddedEvent += LockedLocalObjectsOnItemAddedEvent;
        LockedLocalObjects.ItemRemovedEvent += LockedLocalObjectsOnItemRemovedEvent;
        foreach (GameObject o in LockedLocalObjects) UpdateSetting(o);

        LockedObjects.ItemAddedEvent += LockedObjectsOnItemAddedEvent;
        LockedObjects.ItemRemovedEvent += LockedObjectsOnItemRemovedEvent;
        foreach (PropertyId o in LockedObjects) UpdateSetting(o);

        Singletons.SessionController().UsersController.AllUsers.ItemAddedEvent += AllUsersOnItemAddedEvent;
        Singletons.SessionController().UsersController.AllUsers.ItemRemovingEvent += AllUsersOnItemRemovingEvent;
        // Calling the add handler with a null list and index 0 picks up users who joined before
        // the subscription.
        foreach (SessionUserWrapper user in Singletons.SessionController().UsersController.AllUsers)
            AllUsersOnItemAddedEvent(null, user, 0);
    }

    static void LockedLocalObjectsOnItemRemovedEvent(IReadonlyNotifyList<GameObject> list, GameObject item)
    {
        UpdateSetting(item);
    }

    static void LockedLocalObjectsOnItemAddedEvent(IReadonlyNotifyList<GameObject> list, GameObject item, int index)
    {
        UpdateSetting(item);
    }

    static void LockedObjectsOnItemAddedEvent(IReadonlyNotifyList<PropertyId> list, PropertyId item, int index)
    {
        UpdateSetting(item);
    }

    static void LockedObjectsOnItemRemovedEvent(IReadonlyNotifyList<PropertyId> list, PropertyId item)
    {
        UpdateSetting(item);
    }

    public static void Shutdown()
    {
        Singletons.SessionController().UsersController.AllUsers.ItemAddedEvent -= AllUsersOnItemAddedEvent;
        Singletons.SessionController().UsersController.AllUsers.ItemRemovingEvent -= AllUsersOnItemRemovingEvent;
        // Reuses the removing handler to unhook each remaining user and withdraw their claimed ids
        // from LockedObjects.
        foreach (SessionUserWrapper user in Singletons.SessionController().UsersController.AllUsers)
            AllUsersOnItemRemovingEvent(null, user, 0);
    }

    static void AllUsersOnItemAddedEvent(IReadonlyNotifyList<SessionUserWrapper> list, SessionUserWrapper user,
        int index)
    {
        user.User.ClaimedObjects.ItemAddedEvent += LockAdded;
        user.User.ClaimedObjects.ItemRemovedEvent += LockRemoved;
        // Claims made before this subscription have no event to report them, so they are copied
        // here.
        foreach (PropertyId id in user.User.ClaimedObjects)
            LockedObjects.Add(id);
    }

    static void AllUsersOnItemRemovingEvent(IReadonlyNotifyList<SessionUserWrapper> list, SessionUserWrapper user,
        int index)
    {
        user.User.ClaimedObjects.ItemAddedEvent -= LockAdded;
        user.User.ClaimedObjects.ItemRemovedEvent -= LockRemoved;
        foreach (PropertyId id in user.User.ClaimedObjects)
            LockedObjects.Remove(id);
    }

    static void LockAdded(IReadonlyNotifyList<PropertyId> list, PropertyId item, int index)
    {
        LockedObjects.Add(item);
    }

    static void LockRemoved(IReadonlyNotifyList<PropertyId> list, PropertyId item)
    {
        LockedObjects.Remove(item);
    }

    public static bool PickedUp(PropertyId id)
    {
        // A null id counts as not picked up rather than being looked up in the list.
        if (id == null) return false;
        return LockedObjects.Contains(id);
    }

    public static IReadonlySetting<bool> PickedUpSetting(PropertyId id)
    {
        if (id == null) return null;
        // The first request creates the setting and fills it from the current list, so it starts
        // out correct. Later calls return that same instance, which list events keep updated.
        if (!LockedObjectSettings.ContainsKey(id))
        {
            LockedObjectSettings[id] = new Setting<bool>();
            UpdateSetting(id);
        }

        return LockedObjectSettings[id];
    }

    public static void UpdateSetting(PropertyId id)
    {
        // Only ids that someone has asked for have a setting, so changes for objects nobody
        // watches are skipped after one lookup.
        if (LockedObjectSettings.ContainsKey(id))
            (LockedObjectSettings[id] as Setting<bool>).Value = PickedUp(id);
    }

    public static bool PickedUp(GameObject ob)
    {
        if (ob == null) return false;
        return LockedLocalObjects.Contains(ob);
    }

    public static IReadonlySetting<bool> PickedUpSetting(GameObject ob)
    {
        if (ob == null) return null;
        // Follows the same lazy create-then-fill rule as the PropertyId overload, keyed by the
        // GameObject itself.
        if (!LockedLocalObjectSettings.ContainsKey(ob))
        {
            LockedLocalObjectSettings[ob] = new Setting<bool>();
            UpdateSetting(ob);
        }

        return LockedLocalObjectSettings[ob];
    }

    public static void UpdateSetting(GameObject ob)
    {
        if (LockedLocalObjectSettings.ContainsKey(ob))
            (LockedLocalObjectSettings[ob] as Setting<bool>).Value = PickedUp(ob);
    }
}
