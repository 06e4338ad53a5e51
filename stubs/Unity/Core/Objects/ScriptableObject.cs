// Stand-in for UnityEngine.ScriptableObject (Unity engine): a data object outside any scene.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public ScriptableObject()
        {
            UnityHost.Player.EnsureInitialized();
            // Construction with new runs no Awake here and logs nothing, while Unity warns that
            // CreateInstance must be used.
            UnityHost.Engine.AllScriptableObjects.Add(this);
        }

        public static ScriptableObject CreateInstance(Type type)
        {
            if (type == null || !typeof(ScriptableObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("Instance of " + type + " couldn't be created because it is not a ScriptableObject type that can be made.");
                return null;
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            ObjectCloner.InitializeSerializedFields(so);
            so.name = string.Empty;
            so.RunCreated();
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        /// <summary>Awake then OnEnable, as Unity does for a new instance.</summary>
        internal void RunCreated()
        {
            UnityHost.Messages.Send(this, "Awake");
            UnityHost.Messages.Send(this, "OnEnable");
        }
    }
}
