/*
 * Lets a UI object be picked up with a controller by switching the mode controller into a
 * transient movement mode, and reports the drop when that mode changes. PickUpObject remembers the
 * context it used and subscribes to its mode changes. The first change after that clears PickedUp,
 * raises OnDrop and unsubscribes.
 */
using System;
using Assets.Scripts.Misc;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Velletra.UI
{
	public class UiPickupBindings : MenuBindingsAttachment
	{
		public event System.Action OnDrop;
		public bool PickedUp;
		private IContextAccessor lastPickupContext;

		public void PickUpObject(PointerEventData pointerEvent)
		{
			// Throws if the event is not a VelletraPointerEvent.
			var cpe = (VelletraPointerEvent) pointerEvent;

			var ctx = cpe.Context;

			var modeController = ctx.Get<ModeController>();
			// Ignores the press while a movement mode is already active, so a pickup cannot start
			// on top of another.
			if (modeController.Mode.Value is MovementMode)
				return;
			
			var moveStrategySet = new MovementStrategySet();
			moveStrategySet.MovementStrategies.Add(new MoveWithController() { SnapAngles = true, ReversedUi = true });
			
			var pointingState = ctx.Get<ModeInteractor>().LastPointingState;
			var movementMode = new MovementMode(new GameObjectSelection(gameObject),
				pointingState.HitPos, pointingState.ControllerOrientation, moveStrategySet);

			// Unsubscribing from the previous context first keeps a repeated pickup from raising
			// two drops.
			if (lastPickupContext != null)
			{
				lastPickupContext.Get<ModeController>().Mode.ChangedEvent -= ModeOnChangedEvent;
			}
			// The mode is set before subscribing, so this switch does not count as a drop.
			modeController.SetTransientMode(movementMode);
			
			lastPickupContext = ctx;
			PickedUp = true;
			lastPickupContext.Get<ModeController>().Mode.ChangedEvent += ModeOnChangedEvent;
		}

		void ModeOnChangedEvent(IMode newvalue, IMode oldvalue)
		{
			PickedUp = false;
			OnDrop?.Invoke();
			lastPickupContext.Get<ModeController>().Mode.ChangedEvent -= ModeOnChangedEvent;
			lastPickupContext = null;
		}
	}
}
