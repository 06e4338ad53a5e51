using Velletra.Base.Settings;
using UnityEngine;

/// <summary>
/// Screen effects of the spatial view. A blink darkens the headset view and opens it again, to
/// hide a jump teleport.
/// </summary>
public class PostProcessingManager : MonoBehaviour
{
    public float BlinkDuration = 0.3f;

    /// <summary>
    /// 0 = open, 1 = fully closed; the spatial post-processing reads it.
    /// </summary>
    public readonly Setting<float> SpatialBlinkAmount = new Setting<float>(0f);

    private float blinkElapsed = -1f;

    public void ExecuteSpatialBlink()
    {
        blinkElapsed = 0f;
        SpatialBlinkAmount.Value = 1f;
    }

    private void Update()
    {
        if (blinkElapsed < 0f)
            return;
        blinkElapsed += Time.deltaTime;
        // Closes at once, then opens linearly over the blink duration.
        var amount = Mathf.Clamp01(1f - blinkElapsed / Mathf.Max(BlinkDuration, 0.0001f));
        SpatialBlinkAmount.Value = amount;
        if (amount <= 0f)
            blinkElapsed = -1f;
    }
}
