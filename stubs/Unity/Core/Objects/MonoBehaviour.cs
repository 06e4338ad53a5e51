// Stand-in for UnityEngine.MonoBehaviour (Unity engine): a script component; its message methods
// (Awake, Start, Update, ...) are found by name and called by the player loop.
using System;
using System.Collections;
using UnityHost;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Coroutines.Stop(this, routine);
        }

        public void Invoke(string methodName, float time) { Invokes.Add(this, methodName, time); }

        public static void print(object message) { Debug.Log(message); }
    }
}
