// Stand-in for UnityEngine.Object (Unity engine): the base of every engine object, with Unity's
// "fake null" (a destroyed object equals null and converts to false), deferred Destroy,
// Instantiate (deep clone with references inside the clone remapped) and the Find* queries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;

        [NonSerialized] internal int m_InstanceID;
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal bool m_DestroyQueued;
        [NonSerialized] string m_Name = string.Empty;

        public Object()
        {
            m_InstanceID = NextInstanceId();
        }

        internal static int NextInstanceId() { return System.Threading.Interlocked.Increment(ref s_NextInstanceId); }

        public virtual string name
        {
            get
            {
                ThrowIfDestroyed();
                return m_Name;
            }
            set
            {
                ThrowIfDestroyed();
                m_Name = value ?? string.Empty;
            }
        }

        /// <summary>Accessing a destroyed object throws, as in Unity.</summary>
        internal void ThrowIfDestroyed()
        {
            if (m_Destroyed)
            {
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
            }
        }

        static bool IsNativeNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNativeNull(x);
            bool yNull = IsNativeNull(y);
            if (xNull && yNull) return true;
            if (xNull || yNull) return false;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNativeNull(exists); }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_InstanceID; }

        public override string ToString()
        {
            return (m_Destroyed ? "null" : m_Name) + " (" + GetType().FullName + ")";
        }

        // ---- Destroy -------------------------------------------------------------------------

        /// <summary>Destroys at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t)
        {
            if (IsNativeNull(obj)) return;
            UnityHost.Engine.QueueDestroy(obj, t);
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (IsNativeNull(obj)) return;
            // allowDestroyingAssets is ignored here, so assets are destroyed either way; Unity
            // refuses to destroy an asset when it is false and logs an error instead.
            UnityHost.Engine.DestroyNow(obj);
        }

        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        /// <summary>Marks this object as gone; subclasses release what they own first.</summary>
        internal virtual void OnDestroyedByEngine()
        {
            m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component c) go = c.gameObject;
            if (go == null) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        // ---- Find ----------------------------------------------------------------------------

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T), false); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }

        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            return FindAll(type, includeInactive).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T), false).Cast<T>().ToArray(); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object { return FindAll(typeof(T), includeInactive).Cast<T>().ToArray(); }

        /// <summary>Loaded scene objects of a type: GameObjects, their components, and live ScriptableObjects.</summary>
        static IEnumerable<Object> FindAll(Type type, bool includeInactive)
        {
            foreach (GameObject go in UnityHost.Engine.AllGameObjects)
            {
                if (go.m_Destroyed || go.m_IsPrefabAsset) continue;
                if (!includeInactive && !go.activeInHierarchy) continue;
                // When the requested type is GameObject or any base of it, such as Object itself,
                // only GameObjects are yielded: their components are skipped, and
                // ScriptableObjects are too. Unity's search for Object also returns the components
                // and other live objects.
                if (type.IsAssignableFrom(typeof(GameObject)))
                {
                    yield return go;
                    continue;
                }
                foreach (Component c in go.m_Components)
                {
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                foreach (ScriptableObject so in UnityHost.Engine.AllScriptableObjects)
                {
                    if (!so.m_Destroyed && type.IsInstanceOfType(so)) yield return so;
                }
            }
        }

        // ---- Instantiate ---------------------------------------------------------------------

        public static Object Instantiate(Object original)
        {
            return ObjectCloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent)
        {
            return ObjectCloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
        {
            return ObjectCloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
    }
}
