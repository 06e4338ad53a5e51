/*
 * Mirrors the teleport polling state of the left and right controllers into two bool events: one
 * carries the new value and the other its inverse. StartListening subscribes to each controller
 * handler that is found and not yet held. Calling it again later therefore picks up a controller
 * that was missing at Start. StopListening and OnDestroy unsubscribe, while the listen flag mutes
 * the events without unsubscribing.
 */
using Velletra.Base.Settings;
using UnityEngine;

namespace Assets.Scripts.BehaviorListeners
{
  public class TeleportListener : MonoBehaviour
  {
    public global::MenuBindings.UnityBoolEvent onPolling;
    public global::MenuBindings.UnityBoolEvent onPollingInverted;

    private TeleportHandler left;
    private TeleportHandler right;

    private bool _listen = true;
    public bool listen { get { return _listen; } set { _listen = value; } }

    private void Start()
    {
      StartListening();
    }

    public void StartListening()
    {
      if (!left)
      {
        left = Singletons.LeftControllerContext()?.Get<TeleportHandler>();
        if (left)
          left.Polling.ChangedEvent += Polling_ChangedEvent;
      }
      if (!right)
      {
        right = Singletons.RightControllerContext()?.Get<TeleportHandler>();
        if (right)
          right.Polling.ChangedEvent += Polling_ChangedEvent;
      }
    }

    private void Polling_ChangedEvent(bool newValue, bool oldValue)
    {
      if (!_listen)
        return;

      onPolling.Invoke(newValue);
      onPollingInverted.Invoke(!newValue);
    }

    public void StopListening()
    {
      if (left)
        left.Polling.ChangedEvent -= Polling_ChangedEvent;

      if (right)
        right.Polling.ChangedEvent -= Polling_ChangedEvent;
    }

    private void OnDestroy()
    {
      StopListening();
    }
  }
}
