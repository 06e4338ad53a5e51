/*
 * Drives a caller-supplied callback with progress from 0 to 1 over a fixed duration. ApplyOverTime
 * adds the component and calls Init, which records the start and end times. Start then reports 0,
 * and each Update reports the elapsed fraction. Once the fraction passes 1, the callback gets
 * exactly 1 and the component removes itself.
 */
using System;
using UnityEngine;

public class BehaviorOverTimeScript : MonoBehaviour
{
    private Action<GameObject, float> applyTimeDelegate;
    private float startTime;
    private float endTime;

    public void Init(Action<GameObject, float> applyTimeDelegate, float duration)
    {
        this.applyTimeDelegate = applyTimeDelegate;
        startTime = Time.time;
        endTime = startTime + duration;
    }

    void Start()
    {
        applyTimeDelegate(gameObject, 0);
    }

    void Update()
    {
        float now = Time.time;

        // Progress is elapsed time over the duration: with a duration of 2 and 1 second elapsed, t
        // is 0.5.
        float t = (now - startTime) / (endTime - startTime);
        if(t > 1)
        {
            applyTimeDelegate(gameObject, 1);
            Destroy(this);
        }
        else
            applyTimeDelegate(gameObject, t);
    }
}

public static class BehaviorOverTimeExtension
{
    public static void ApplyOverTime(this GameObject ob, float duration, Action<GameObject, float> applyTimeDelegate)
    {
        BehaviorOverTimeScript script = ob.AddComponent<BehaviorOverTimeScript>();
        script.Init(applyTimeDelegate, duration);
    }
}
