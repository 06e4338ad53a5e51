/*
 * After Timeout seconds, fades this alert's graphics out over half a second, then destroys its
 * GameObject and raises OnFinish. The delayed call checks first that the object still exists.
 */
using System.Collections;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Velletra.EngineConnector;

public class UiAlertTimeout : MonoBehaviour
{
    public float Timeout;

    public UnityEvent OnFinish;

    private void Start()
    {
        Singletons.Scheduler().ExecInMainThreadAfterDelay(Timeout, () =>
        {
            if (!this.NullOrDestroyed()) StartCoroutine(FadeOutAndDestroy());
        }, "Start");
    }

    private IEnumerator FadeOutAndDestroy()
    {
        float fadeTime = 0.5f;
        float lastPercentFullColor = 1f;
        for (float t = fadeTime; t >= 0; t -= Time.deltaTime)
        {
            var p = t / fadeTime;

            // Children are collected again on every frame, inactive ones included, so graphics
            // added during the fade are faded too.
            var os = GetComponentsInChildren<Graphic>(true);

            foreach (var o in os)
            {
                var col = o.color;
                // Dividing by last frame's factor recovers each graphic's own alpha before the new
                // factor is applied. An alpha of 0.8 is set to 0.4 at p = 0.5, and at p = 0.25 it
                // gives 0.4 / 0.5 × 0.25 = 0.2.
                var percentFullColor = o.color.a / lastPercentFullColor;
                col.a = percentFullColor * p;
                o.color = col;
            }

            lastPercentFullColor = p;
            yield return null;
        }

        if (!this.NullOrDestroyed())
        {
            Destroy(this.gameObject);
            OnFinish?.Invoke();
        }
    }
}
