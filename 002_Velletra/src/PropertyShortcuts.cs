/*
 * Shorthand lookups that resolve a PropertyId to its container through the session's property
 * system and return a read-only setting that follows one named property of that container. When
 * the id is null or no container is found, each getter returns a new setting holding a default
 * value instead. The value is false for bool, zero for float and default for enums. Strings get an
 * empty string for a null id and the type's default when the container is missing.
 */
using System;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using UnityEngine;

/// <summary>
/// Contains shorthanded methods for retrieving support game object data that isn't already specified
/// on the identifier classes.
/// </summary>
public static class PropertyShortcuts
{
    public static IReadonlySetting<bool> IsPlaying(PropertyId id)
    {
        // The playing flag is derived from the container's playbackTime scalar through
        // DerivativeGreaterThanZero.
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);

        return container.GetScalarProperty("playbackTime").DerivativeGreaterThanZero(container);
    }
    
    /// <summary>
    /// A null root object counts as unlocked. Otherwise, the tracked id of its game object is found
    /// and its lockedState property is read.
    /// </summary>
    public static IReadonlySetting<bool> ObjectLocked(this RootObjectIdentifier rootOb)
    {
        if (rootOb == null)
        {
            return new Setting<bool>(false);
        }
        
        var relObId = Singletons.SessionObjectTracker().FindIdWithGameObject(rootOb.gameObject);

        return relObId.GetBoolProp("lockedState");
    }
    
    public static IReadonlySetting<bool> IsVisible(this PropertyId id)
    {
        return id.GetBoolProp("vis");
    }

    public static IReadonlySetting<float> LoDStatus(PropertyId id)
    {
        return id.GetScalarProp("lodstatus");
    }

    #region Get generic properties from these ids

    public static IReadonlySetting<bool> GetBoolProp(this PropertyId id, string propId)
    {
        if (id == null) return new Setting<bool>(false);
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);
        if (container == null) return new Setting<bool>(false);
        
        var val = container.GetBooleanProperty(propId);
        return val.Current.Translating(c => c.Value);
    }
    
    
    public static IReadonlySetting<string> GetStringProp(this PropertyId id, string propId)
    {
        if (id == null) return new Setting<string>("");
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);
        if (container == null) return new Setting<string>();

        var val = container.GetStringProperty(propId);    
        return val.Current.Translating(c => c.Value);
    }
    
    public static IReadonlySetting<float> GetScalarProp(this PropertyId id, string propId)
    {
        if (id == null) return new Setting<float>(0);
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);
        if (container == null) return new Setting<float>();
        
        var val = container.GetScalarProperty(propId);
        // The stored scalar value is cast to float.
        return val.Current.Translating(c => (float)c.Value);
    }
    
    public static IReadonlySetting<T> GetEnumProp<T>(this PropertyId id, string propId) where T : struct, IConvertible
    {
        if (id == null) return new Setting<T>();
        var container = Singletons.SessionController().PropertiesSystem.SearchForContainer(id);
        if (container == null) return new Setting<T>();

        var val = container.GetStringProperty(propId);
        // A string that does not parse as a member of T yields default(T).
        return val.Current.Translating(c => Enum.TryParse<T>(c.Value, out var enumLighting) ? enumLighting : default);
    }

    #endregion
}
