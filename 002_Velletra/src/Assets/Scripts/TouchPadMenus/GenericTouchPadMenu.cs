/*
 * Runs a four-sector radial touchpad menu over caller-supplied button models, each with touch,
 * change and release callbacks. TouchPadMoving maps the touch position to a sector and tracks the
 * hovered button, PressBegin and PressEnd start and stop the active button's callbacks, and
 * DisplayEnd fires any pending release. Behavior depends on whether the device has a joystick:
 * with one, hovering a sector already starts its action and raises the teleport events; without
 * one, the action starts only on press. Button 0 handles a press made while no sector is hovered.
 */
using System;
using System.Collections.Generic;
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using UnityEngine;
using Velletra.Base.Math;

namespace Assets.Scripts.TouchPadMenus
{
    /// <summary>
    /// This class is used for defining radial touchpad style menus and the associated actions
    /// </summary>
    public class GenericTouchPadMenu
    {
        private bool currentPressDown = false;
        private List<TouchPadMenuButtonModel> buttons;

        /// <summary>
        /// Callbacks of the button whose touch action ran last; each is set to null once the
        /// release runs, so one assignment is released at most once.
        /// </summary>
        private Action<IContextAccessor> requiredReleaseAction;
        private Action<IContextAccessor, Vector2, bool> requiredChangeAction;

        /// <summary>
        /// Hovered sector index, or null before any sector is entered and after the touch returns
        /// to the dead zone.
        /// </summary>
        private ISetting<int?> currentHoverIndex = new Setting<int?>(null);
        private ISetting<bool> currentDown = new Setting<bool>(false);
        private Vector2 currentPos = Vector2.zero;

        public static event Action OnTeleportBegin;
        public static event Action OnTeleportEnd;

        public void SetupMenu(List<TouchPadMenuButtonModel> btns)
        {
            buttons = btns;
        }

        public void DisplayEnd(IContextAccessor context)
        {
            requiredReleaseAction?.Invoke(context);
            requiredReleaseAction = null;
        }

        public void PressBegin(IContextAccessor context, ButtonIdentifier button)
        {
            // With no hovered sector the press uses button 0; with one, the press starts that
            // button only when there is no joystick, because on joystick devices TouchPadMoving
            // has already started it on hover.
            if (!currentHoverIndex.Value.HasValue)
            {
                buttons[0].touchAction(context);
                requiredChangeAction = buttons[0].changeAction;
                requiredReleaseAction = buttons[0].touchReleaseAction;

                currentDown.Value = true;
            }
            else
            {
                if (!DeviceInfo.Info.HasJoystick)
                {
                    buttons[currentHoverIndex.Value.Value].touchAction(context);
                    requiredChangeAction = buttons[currentHoverIndex.Value.Value].changeAction;
                    requiredReleaseAction = buttons[currentHoverIndex.Value.Value].touchReleaseAction;

                    currentDown.Value = true;
                }
            }

            // Runs after the branch, so the current change action, whether just set or set earlier
            // by hover, sees the press with the last touch position.
            requiredChangeAction?.Invoke(context, currentPos, true);
            currentPressDown = true;
            
        }

        public void PressEnd(IContextAccessor context, ButtonIdentifier button)
        {
            // Without a joystick, or with nothing hovered, releasing the press ends the action;
            // with a joystick and a hovered sector, the action stays live until the touch leaves
            // the sectors.
            if (!currentHoverIndex.Value.HasValue ||
                !DeviceInfo.Info.HasJoystick)
            {
                requiredReleaseAction?.Invoke(context);
                requiredReleaseAction = null;
                requiredChangeAction = null;
                currentDown.Value = false;
            }

            // When the release branch ran, the change action is already null, so this only
            // notifies a joystick hover action that is still running.
            requiredChangeAction?.Invoke(context, currentPos, false);
            currentPressDown = false;
        }

        public void TouchPadMoving(IContextAccessor context, ButtonState button)
        {
            currentPos = (button.StateData as AxisStateData).NewAxis;
            var newTouchSelIndex = TouchPadLocationToButtonIndex(currentPos.ToFloat2());

            // OnTeleportEnd fires here whether or not a joystick hover raised OnTeleportBegin
            // earlier.
            if (newTouchSelIndex == null &&
                currentHoverIndex.Value != null)
            {
                //moved out of view
                requiredReleaseAction?.Invoke(context);
                requiredReleaseAction = null;
                requiredChangeAction = null;
                currentDown.Value = false;
                currentHoverIndex.Value = null;
                OnTeleportEnd?.Invoke();
            }
            else if (!currentHoverIndex.Value.HasValue ||
                     !DeviceInfo.Info.HasJoystick)
            {
                //moved to within view
                if (newTouchSelIndex.HasValue)
                {
                    // Only joystick devices start a button on hover; touchpads just record the
                    // hovered index for the next press.
                    if (DeviceInfo.Info.HasJoystick)
                    {
                        buttons[newTouchSelIndex.Value].touchAction(context);
                        requiredChangeAction = buttons[newTouchSelIndex.Value].changeAction;
                        requiredReleaseAction = buttons[newTouchSelIndex.Value].touchReleaseAction;
                        OnTeleportBegin?.Invoke();
                    }

                    currentHoverIndex.Value = newTouchSelIndex;
                }
            }

            // On joystick devices, change callbacks get every movement; on touchpads, only
            // movement while a press is down.
            if (DeviceInfo.Info.HasJoystick ||
                currentDown.Value)
            {
                requiredChangeAction?.Invoke(context, currentPos, currentPressDown);
            }
        }

        private int? TouchPadLocationToButtonIndex(Float2 loc)
        {
            // Euclidean length of the touch position; for example, (0.2, 0.2) gives about 0.28,
            // inside the 0.3 dead zone, so no sector is chosen.
            var length = Mathf.Sqrt((Mathf.Abs(loc.x) * Mathf.Abs(loc.x)) + (Mathf.Abs(loc.y) * Mathf.Abs(loc.y)));

            if (length < 0.3f)
                return null;

            var buttonCount = 4;
            var angleIncrement = (Mathf.PI * 2) / buttonCount;
            var startAngle = Mathf.PI / 2 + (angleIncrement * .5f);

            var angle = -loc.GetAngle() + startAngle;

            while (angle < 0)
            {
                angle += Mathf.PI * 2;
            }

            // For example, an angle of 3π/4 from GetAngle gives angle 0 and index 1, and π/2 less
            // gives index 2; indices start at 1, so button 0 is reached only through PressBegin
            // with no hover.
            return (int)(angle / angleIncrement) + 1;
        }
    }
}
