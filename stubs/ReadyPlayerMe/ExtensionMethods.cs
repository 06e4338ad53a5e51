// Stand-in for the Ready Player Me SDK's coroutine runner: Run() starts an operation as a coroutine
// on a hidden runner object.
using System.Collections;
using UnityEngine;

namespace ReadyPlayerMe
{
    public static class ExtensionMethods
    {
        private class CoroutineRunner : MonoBehaviour
        {
        }

        private static CoroutineRunner runner;

        public static Coroutine Run(this IEnumerator iEnumerator)
        {
            if (runner == null)
            {
                var go = new GameObject("CoroutineRunner");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<CoroutineRunner>();
            }
            return runner.StartCoroutine(iEnumerator);
        }
    }
}
