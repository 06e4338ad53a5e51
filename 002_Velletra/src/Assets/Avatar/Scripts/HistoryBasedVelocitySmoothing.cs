using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Estimates a velocity from the positions presented over a short time window, so single-frame
/// jitter of a tracked position does not show as a velocity spike.
/// </summary>
public class HistoryBasedVelocitySmoothing
{
    private readonly Queue<(Vector3 pos, float time)> history = new Queue<(Vector3 pos, float time)>();

    /// <summary>How far back, in seconds, positions are kept for the estimate.</summary>
    public float WindowSeconds { get; set; } = 0.25f;

    /// <summary>
    /// Adds a position sampled at time t and returns the average velocity across the window
    /// (zero until two samples at different times are known).
    /// </summary>
    public Vector3 PresentPosition(Vector3 pos, float t)
    {
        history.Enqueue((pos, t));
        while (history.Count > 2 && t - history.Peek().time > WindowSeconds)
            history.Dequeue();

        var oldest = history.Peek();
        var dt = t - oldest.time;
        if (dt <= 0)
            return Vector3.zero;
        return (pos - oldest.pos) / dt;
    }
}
