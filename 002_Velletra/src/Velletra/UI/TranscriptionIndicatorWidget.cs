/*
 * Shows a transcription indicator whose alpha pulses up and down while the component is enabled.
 * Awake publishes the bindings: whether the canvas is world-space, whether transcription is both
 * defined and enabled, and a message that depends on whether transcripts are kept. Update advances
 * a timer and flips the fade direction each time one `fadeDuration` passes.
 */
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;

namespace Velletra.UI
{
    public class TranscriptionIndicatorWidget : MenuBindingsAttachment
    {
        [SerializeField] private float fadeDuration = 1f;
        [Space, SerializeField] private AnimationCurve fadeCurve = AnimationCurve.Linear(0, 0, 1, 1);
        [SerializeField] private CanvasGroup cg;

        private bool isFadingIn = true;
        private float timer = 0f;
        
        private void Awake()
        {
            // This value is fixed once in Awake and is not updated if the canvas render mode
            // changes later.
            bools["IsVr"] = new Setting<bool>(this.GetComponentInAllParents<Canvas>()?.renderMode == RenderMode.WorldSpace);
            // Visible only when the enabled property exists and is true.
            bools["Visible"] = TranscriptionHelper.ExistsSetting().AndSetting(TranscriptionHelper.EnabledPropSetting());
            strings["IndicatorMessage"] = TranscriptionHelper.RetainPropSetting()
                .Translating(isLogging => isLogging ? "Transcription is enabled and stored" : "Transcription is enabled");
        }
        
        void Update()
        {
            // The pulse runs every frame whether or not the widget is currently visible.
            timer += Time.deltaTime;
            HandleFade(isFadingIn);
            if (timer >= fadeDuration)
            {
                // Fade in and fade out alternate. With fadeDuration 1, one full cycle takes two
                // seconds.
                isFadingIn = !isFadingIn;
                timer = 0f;
            }
        }
        
        private void HandleFade(bool isFadeIn)
        {
            float progress = timer / fadeDuration;
            // Fading out mirrors the progress. Example: timer 0.25 gives 0.25 while fading in and
            // 0.75 while fading out.
            if (!isFadeIn) progress = 1 - progress;

            float t = fadeCurve.Evaluate(progress);
            cg.alpha = t;
        }
    }
}
