/*
 * On a grab, puts the controller context into a transient movement mode that carries the target
 * object with the controller. The mode starts from the last pointing hit position and controller
 * orientation. Nothing happens when there is no target or when a movement mode is already active.
 */
using Assets.Scripts.Misc;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.BehaviorListeners
{
  public class GrabbableHandler : MonoBehaviour
  {
    [SerializeField] private bool snap = true;
    [SerializeField] GameObject _target;

    public GameObject target { get { return _target; } set { _target = value; } }

    [SerializeField] private bool reverse;

    public void OnGrab(PointerEventData eventData)
    {
      if (!_target)
        return;

      // The cast throws when the event is not a VelletraPointerEvent.
      var context = ((VelletraPointerEvent)eventData).Context;

      var modeController = context.Get<ModeController>();

      // If a movement mode is already running, a second grab does not stack another one on top of
      // it.
      if (modeController.Mode.Value is MovementMode)
        return;

      // The snap and reverse values set in the inspector become the strategy's angle snapping and
      // reversed UI flags.
      var sSet = new MovementStrategySet();

      sSet.MovementStrategies.Add(new MoveWithController()
      {
        SnapAngles = snap,
        ReversedUi = reverse
      });

      var pointingState = context.Get<ModeInteractor>().LastPointingState;

      MovementMode mode =
        new MovementMode(
          new GameObjectSelection(
            _target
          ),
          pointingState.HitPos,
          pointingState.ControllerOrientation,
          sSet,
          true
        );

      modeController.SetTransientMode(mode);
    }
  }
}
