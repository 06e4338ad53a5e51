/*
 * StartWait runs a coroutine that waits the configured number of frames and then invokes
 * onCompleted; each call starts its own separate wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace MenuBindings
{
    public class WaitEvent : MonoBehaviour
    {
        [SerializeField] [Min(1)] private int frames = 1;
        public UnityEvent onCompleted;

        public void StartWait()
        {
            StartCoroutine(Waiting());
        }

        private IEnumerator Waiting()
        {
            // Mathf.Max keeps the count at 1 or more even if the field is set below its Min.
            var frm = Mathf.Max(frames, 1);
            for (var i = 0; i < frm; i++)
            {
                yield return null;
            }

            onCompleted.Invoke();
        }
    }
}
