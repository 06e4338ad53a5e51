// Stand-in for UnityEngine.GameObject (Unity engine): a named node holding components, with
// activation that propagates Awake/OnEnable/OnDisable through its hierarchy.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>Component types that need a RectTransform (the UI parts register theirs here).</summary>
        internal static readonly HashSet<Type> s_RectTransformComponentTypes = new HashSet<Type>();

        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_IsPrefabAsset;
        [NonSerialized] internal bool m_DontDestroyOnLoad;
        [NonSerialized] int m_Layer;
        [NonSerialized] string m_Tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, false)
        {
        }

        internal GameObject(string name, bool prefabAsset)
        {
            this.name = name;
            m_IsPrefabAsset = prefabAsset;
            Transform t = Transform.Create();
            t.m_GameObject = this;
            m_Components.Add(t);
            Engine.Register(this);
        }

        public Transform transform
        {
            get
            {
                ThrowIfDestroyed();
                return (Transform)m_Components[0];
            }
        }

        public GameObject gameObject { get { return this; } }

        public int layer
        {
            get { return m_Layer; }
            set
            {
                if (value < 0 || value > 31)
                {
                    Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]");
                    return;
                }
                m_Layer = value;
            }
        }

        public string tag
        {
            get { return m_Tag; }
            // Any string is accepted, and null or empty becomes "Untagged". Unity instead throws
            // for a tag that is not defined in the project's tag list.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// A plain string compare, so a tag that is not defined just gives false here, where Unity
        /// also reports an error for it.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public bool isStatic { get; set; }

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf) return false;
                Transform parent = ((Transform)m_Components[0]).m_Parent;
                return parent != null ? parent.gameObject.activeInHierarchy : !m_IsPrefabAsset;
            }
        }

        /// <summary>Activates or deactivates; OnEnable/OnDisable run through the affected sub-tree.</summary>
        public void SetActive(bool value)
        {
            ThrowIfDestroyed();
            if (m_ActiveSelf == value) return;
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = value;
            bool isActive = activeInHierarchy;
            if (wasActive != isActive)
            {
                Engine.PropagateActivation(this, isActive);
            }
        }

        // ---- AddComponent --------------------------------------------------------------------

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            ThrowIfDestroyed();
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: '" + componentType + "' is not a component type that can be added.");
                return null;
            }
            if (componentType == typeof(Transform)) return transform;
            if (componentType == typeof(RectTransform))
            {
                EnsureRectTransform();
                return transform;
            }
            if (componentType.IsDefined(typeof(DisallowMultipleComponent), true))
            {
                foreach (Component existing in m_Components)
                {
                    if (!existing.m_Destroyed && existing.GetType() == componentType)
                    {
                        Debug.LogWarning("The component " + componentType.Name + " can't be added because " + name + " already contains the same component.");
                        return null;
                    }
                }
            }
            if (NeedsRectTransform(componentType)) EnsureRectTransform();
            foreach (RequireComponent req in (RequireComponent[])componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type required in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (required == null || required == typeof(Transform) || required == typeof(RectTransform)) continue;
                    if (required.IsAbstract || GetComponent(required) != null) continue;
                    AddComponent(required);
                }
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            ObjectCloner.InitializeSerializedFields(c);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.OnComponentAdded(c);
            return c;
        }

        static bool NeedsRectTransform(Type componentType)
        {
            for (Type t = componentType; t != null && t != typeof(Component); t = t.BaseType)
            {
                if (s_RectTransformComponentTypes.Contains(t)) return true;
            }
            foreach (RequireComponent req in (RequireComponent[])componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (req.m_Type0 == typeof(RectTransform) || req.m_Type1 == typeof(RectTransform) || req.m_Type2 == typeof(RectTransform)) return true;
            }
            return false;
        }

        /// <summary>Replaces the plain Transform by a RectTransform, keeping its place in the hierarchy.</summary>
        internal void EnsureRectTransform()
        {
            Transform old = (Transform)m_Components[0];
            if (old is RectTransform) return;
            RectTransform rt = RectTransform.Create();
            rt.m_GameObject = this;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int index = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[index] = rt;
            }
            rt.m_Children.AddRange(old.m_Children);
            foreach (Transform child in rt.m_Children)
            {
                child.m_Parent = rt;
            }
            m_Components[0] = rt;
            rt.SetLocalPositionInternal(old.m_LocalPosition);
            old.m_Destroyed = true;
        }

        // ---- GetComponent --------------------------------------------------------------------

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && c is T t) results.Add(t);
            }
        }

        internal void CollectComponents<T>(Type type, List<T> results)
        {
            foreach (Component c in m_Components)
            {
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) results.Add((T)(object)c);
            }
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        /// <summary>
        /// Depth-first: this object, then its children in order; inactive children only when asked.
        /// As in Unity, the object searched from counts whatever its own or its parents' state, so a
        /// template kept inactive still finds what it holds.
        /// </summary>
        public Component GetComponentInChildren(Type type, bool includeInactive) { return FindInChildren(type, includeInactive, true); }

        Component FindInChildren(Type type, bool includeInactive, bool start)
        {
            if (!includeInactive && !start && !activeSelf) return null;
            Component c = GetComponent(type);
            if (c != null) return c;
            foreach (Transform child in transform.m_Children.ToArray())
            {
                c = child.gameObject.FindInChildren(type, includeInactive, false);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(typeof(T), includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(typeof(T), includeInactive, results);
        }

        internal void CollectInChildren<T>(Type type, bool includeInactive, List<T> results, bool start = true)
        {
            if (!includeInactive && !start && !activeSelf) return;
            CollectComponents(type, results);
            foreach (Transform child in transform.m_Children.ToArray())
            {
                child.gameObject.CollectInChildren(type, includeInactive, results, false);
            }
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.gameObject;
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.gameObject.activeInHierarchy) continue;
                t.gameObject.CollectComponents(typeof(T), list);
            }
            return list.ToArray();
        }

        /// <summary>As GetComponentsInParent, filling <paramref name="results"/> (cleared first) instead of a new array.</summary>
        public void GetComponentsInParent<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            results.AddRange(GetComponentsInParent<T>(includeInactive));
        }

        // ---- Find ----------------------------------------------------------------------------

        /// <summary>An active GameObject by name, or by path "a/b" from a root.</summary>
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool path = name.Contains("/");
            foreach (GameObject go in Engine.AllGameObjects.ToArray())
            {
                if (go.m_Destroyed || go.m_IsPrefabAsset || !go.activeInHierarchy) continue;
                if (!path)
                {
                    if (go.name == name) return go;
                    continue;
                }
                if (go.transform.m_Parent != null) continue;
                string p = name.TrimStart('/');
                int slash = p.IndexOf('/');
                if (p.Substring(0, slash < 0 ? p.Length : slash) != go.name) continue;
                Transform found = slash < 0 ? go.transform : go.transform.Find(p.Substring(slash + 1));
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }
    }
}
