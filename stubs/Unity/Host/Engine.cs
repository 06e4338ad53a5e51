// Part of the Unity engine stand-in: the object registry and the lifecycle rules (activation,
// Awake/OnEnable/Start/OnDisable/OnDestroy, deferred destruction) that the player loop applies.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityHost
{
    internal static class Engine
    {
        internal static readonly List<GameObject> AllGameObjects = new List<GameObject>();
        internal static readonly List<ScriptableObject> AllScriptableObjects = new List<ScriptableObject>();
        internal static readonly List<Behaviour> Behaviours = new List<Behaviour>();
        static readonly List<Behaviour> s_PendingStart = new List<Behaviour>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<KeyValuePair<float, Object>> s_TimedDestroys = new List<KeyValuePair<float, Object>>();

        internal static void Register(GameObject go)
        {
            Player.EnsureInitialized();
            AllGameObjects.Add(go);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is Behaviour b) Behaviours.Add(b);
            if (c.m_GameObject.activeInHierarchy) Activate(c);
        }

        /// <summary>Awake (once), then OnEnable when the component is an enabled Behaviour.</summary>
        static void Activate(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                Messages.Send(c, "Awake");
            }
            if (c.m_Destroyed || !c.m_GameObject.activeInHierarchy) return;
            if (c is Behaviour b && b.m_Enabled) CallEnable(b);
        }

        internal static void CallEnable(Behaviour b)
        {
            if (b.m_EnableCalled) return;
            b.m_EnableCalled = true;
            Messages.Send(b, "OnEnable");
            if (!b.m_Started && !s_PendingStart.Contains(b)) s_PendingStart.Add(b);
        }

        internal static void CallDisable(Behaviour b)
        {
            if (!b.m_EnableCalled) return;
            b.m_EnableCalled = false;
            Messages.Send(b, "OnDisable");
        }

        /// <summary>Runs activation or deactivation through a sub-tree whose activeInHierarchy changed.</summary>
        internal static void PropagateActivation(GameObject go, bool active)
        {
            if (go.m_Destroyed) return;
            if (active)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!go.activeInHierarchy) return;
                    Activate(c);
                }
            }
            else
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c is Behaviour b) CallDisable(b);
                }
                Coroutines.StopAllOn(go);
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (active && !go.activeInHierarchy) return;
                if (child.gameObject.m_ActiveSelf) PropagateActivation(child.gameObject, active);
            }
        }

        internal static void RunPendingStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                Behaviour[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (Behaviour b in batch)
                {
                    if (b.m_Destroyed || b.m_Started || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    object result = Messages.Send(b, "Start");
                    if (result is System.Collections.IEnumerator routine && b is MonoBehaviour mb && mb.isActiveAndEnabled)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        /// <summary>Calls a per-frame message on every started, enabled, active behaviour.</summary>
        internal static void CallEveryBehaviour(string message)
        {
            foreach (Behaviour b in Behaviours.ToArray())
            {
                if (b.m_Destroyed || !b.m_Started || !b.m_Enabled || !b.m_GameObject.activeInHierarchy) continue;
                Messages.Send(b, message);
            }
        }

        /// <summary>Sends a hierarchy message to an active object's awoken components and those of its descendants.</summary>
        internal static void SendMessageToTree(GameObject go, string message)
        {
            if (!go.activeInHierarchy) return;
            SendMessageToObject(go, message);
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                SendMessageToTree(child.gameObject, message);
            }
        }

        internal static void SendMessageToObject(GameObject go, string message)
        {
            if (go.m_Destroyed || !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed && c.m_Awoken) Messages.Send(c, message);
            }
        }

        // ---- root ordering -------------------------------------------------------------------

        internal static int RootSiblingIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject g in AllGameObjects)
            {
                if (g == go) return index;
                if (!g.m_Destroyed && g.transform.m_Parent == null) index++;
            }
            return index;
        }

        internal static void SetRootSiblingIndex(GameObject go, int index)
        {
            AllGameObjects.Remove(go);
            int roots = 0;
            for (int i = 0; i < AllGameObjects.Count; i++)
            {
                GameObject g = AllGameObjects[i];
                if (g.m_Destroyed || g.transform.m_Parent != null) continue;
                if (roots == index)
                {
                    AllGameObjects.Insert(i, go);
                    return;
                }
                roots++;
            }
            AllGameObjects.Add(go);
        }

        // ---- destruction ---------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                s_TimedDestroys.Add(new KeyValuePair<float, Object>(UnityEngine.Time.time + delay, obj));
                return;
            }
            if (obj.m_DestroyQueued) return;
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(obj);
        }

        internal static void QueueDueTimedDestroys()
        {
            for (int i = s_TimedDestroys.Count - 1; i >= 0; i--)
            {
                if (s_TimedDestroys[i].Key > UnityEngine.Time.time) continue;
                Object obj = s_TimedDestroys[i].Value;
                s_TimedDestroys.RemoveAt(i);
                if (obj) QueueDestroy(obj, 0f);
            }
        }

        internal static void ProcessDestroyQueue()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object[] batch = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (Object obj in batch)
                {
                    DestroyNow(obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform t)
            {
                Debug.LogError("Destroying the transform component of '" + t.name + "' is not permitted. Destroy the GameObject instead.");
                obj.m_DestroyQueued = false;
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
            }
            else
            {
                if (obj is ScriptableObject so)
                {
                    Messages.Send(so, "OnDisable");
                    Messages.Send(so, "OnDestroy");
                    AllScriptableObjects.Remove(so);
                }
                obj.OnDestroyedByEngine();
            }
        }

        /// <summary>
        /// No RequireComponent dependency is checked before removal in this stub, unlike Unity,
        /// which refuses with a logged error to destroy a component that another component on the
        /// same object requires.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b) CallDisable(b);
            if (c.m_Awoken) Messages.Send(c, "OnDestroy");
            ForgetComponent(c);
            c.m_GameObject.m_Components.Remove(c);
        }

        static void ForgetComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invokes.Cancel(mb);
            }
            if (c is Behaviour b)
            {
                Behaviours.Remove(b);
                s_PendingStart.Remove(b);
            }
            c.OnDestroyedByEngine();
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy) PropagateActivation(go, false);
            SendDestroy(go);
            Transform t = go.transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            MarkDestroyed(go);
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed && c.m_Awoken) Messages.Send(c, "OnDestroy");
            }
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                if (!child.m_Destroyed) SendDestroy(child.gameObject);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            if (go.m_Destroyed) return;
            foreach (Transform child in go.transform.m_Children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!c.m_Destroyed) ForgetComponent(c);
            }
            AllGameObjects.Remove(go);
            go.OnDestroyedByEngine();
        }

        /// <summary>Destroys every object and forgets all pending work (host reset, and quitting).</summary>
        internal static void DestroyAll(Func<GameObject, bool> filter)
        {
            GameObject[] roots = AllGameObjects.FindAll(go => go.transform.m_Parent == null && filter(go)).ToArray();
            // As Unity tears everything down: every object is disabled (OnDisable) before any is destroyed (OnDestroy).
            foreach (GameObject go in roots)
            {
                if (!go.m_Destroyed && go.activeInHierarchy) PropagateActivation(go, false);
            }
            foreach (GameObject go in roots)
            {
                if (!go.m_Destroyed) DestroyNow(go);
            }
        }

        internal static void Clear()
        {
            AllGameObjects.Clear();
            AllScriptableObjects.Clear();
            Behaviours.Clear();
            s_PendingStart.Clear();
            s_DestroyQueue.Clear();
            s_TimedDestroys.Clear();
        }
    }
}
