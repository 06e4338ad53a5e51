/*
 * Three small components turn engine callbacks into UnityEvents wired in the inspector. One fires
 * on Start, one fires on Awake, and one splits a bool or int value into onTrue or onFalse plus a
 * plain and an inverted bool event.
 */
using UnityEngine;
using UnityEngine.Events;

public class AutoEnableXRStartEvent : UnityEngine.MonoBehaviour
{
    public UnityEvent onEnableXR;

    private void Start()
    {
        onEnableXR.Invoke();
    }
}

public class AwakeListener : UnityEngine.MonoBehaviour
{
    public UnityEvent onAwake = new UnityEvent();

    void Awake()
    {
        onAwake.Invoke();
    }
}

public class BranchListener : UnityEngine.MonoBehaviour
{
    public MenuBindings.UnityBoolEvent onChanged;
    public MenuBindings.UnityBoolEvent onChangeInverted;

    public UnityEvent onTrue = new UnityEvent();
    public UnityEvent onFalse = new UnityEvent();

    /// <summary>
    /// Fires onTrue or onFalse first, then the inverted event, then the plain one.
    /// </summary>
    public void OnCallback(bool value)
    {
        if (value)
        {
            onTrue.Invoke();
        }
        else
        {
            onFalse.Invoke();
        }

        onChangeInverted.Invoke(!value);
        onChanged.Invoke(value);
    }

    /// <summary>
    /// Any positive int counts as true, and zero or negatives count as false. For example, 3 fires
    /// onTrue and onChanged(true), while -1 fires onFalse and onChangeInverted(true).
    /// </summary>
    public void OnConvertIntCallback(int value)
    {
        if(value > 0)
        {
            onTrue.Invoke();
        }
        else
        {
            onFalse.Invoke();
        }

        onChangeInverted.Invoke(value <= 0);
        onChanged.Invoke(value > 0);
    }
}
