using System.Collections.Generic;
using Velletra.EngineConnector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The UI input module of a context: sends Unity UI events (enter, exit, down, up, click, drag,
/// drop, scroll) to the canvas element under the context's pointer, as VelletraPointerEvents that
/// carry the context. Execute-category presses click, and so do SecondaryExecute presses (the right
/// mouse button) on buttons that accept right clicks; other buttons only reach drag and scroll.
/// </summary>
public class VelletraUiMode : AMode
{
    /// <summary>
    /// Presses on the same element closer together than this count as one multi-click.
    /// </summary>
    private const float MultiClickTime = 0.3f;

    /// <summary>
    /// Screen distance a press must move before it starts a drag.
    /// </summary>
    private const float DragThreshold = 10f;

    private class Press
    {
        public VelletraPointerEvent Event;
        public GameObject DragTarget;
    }

    private readonly Dictionary<ButtonIdentifier, Press> presses = new Dictionary<ButtonIdentifier, Press>();
    private GameObject hovered;
    private GameObject lastClicked;
    private float lastClickTime;
    private int lastClickCount;
    private readonly Dictionary<ButtonIdentifier, int> handedOn = new Dictionary<ButtonIdentifier, int>();

    /// <summary>
    /// Pointing stops here while a canvas element is under the pointer.
    /// </summary>
    public override bool BlocksPointing => hovered != null;

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
        var target = UiTargetOf(state);
        var ev = NewEvent(c, null, state);

        if (target != hovered)
        {
            if (hovered != null)
                ExecuteEvents.ExecuteHierarchy(hovered, ev, ExecuteEvents.pointerExitHandler);
            hovered = target;
            if (hovered != null)
                ExecuteEvents.ExecuteHierarchy(hovered, ev, ExecuteEvents.pointerEnterHandler);
        }
    }

    /// <summary>
    /// True when the element under the pointer takes the press: something clickable for Execute
    /// presses, something draggable or scrollable otherwise.
    /// </summary>
    public bool CheckInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        var target = UiTargetOf(state);
        if (target == null)
            return false;
        if (!IsInteractable(target))
            return false;
        if (Clicks(button, target))
        {
            return ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) != null
                   || ExecuteEvents.GetEventHandler<IPointerDownHandler>(target) != null
                   || ExecuteEvents.GetEventHandler<IDragHandler>(target) != null;
        }
        return ExecuteEvents.GetEventHandler<IDragHandler>(target) != null
               || ExecuteEvents.GetEventHandler<IScrollHandler>(target) != null;
    }

    /// <summary>
    /// A press the mode controller hands on to a new mode (cancelled and pressed again in one frame)
    /// is the new mode's: the UI does not take it back (a VR button, which clicks on press, would
    /// click again and set its mode again).
    /// </summary>
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state) =>
        !(handedOn.TryGetValue(button.Button, out var frame) && frame == Time.frameCount) && CheckInteractionAllowed(c, button, state);

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        var target = UiTargetOf(state);
        if (target == null)
            return;

        // As UiInteractionMode does for the presses it takes: a press outside the open context
        // menu closes it.
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && IsScreenUi(target))
            Velletra.UI.Content.ScreenUi_ContextMenus.ContextMenus?.HandleUiInteractionBegin(target);

        var ev = NewEvent(c, button, state);
        ev.pressPosition = ev.position;
        ev.pointerPressRaycast = ev.pointerCurrentRaycast;
        ev.eligibleForClick = Clicks(button, target);
        ev.rawPointerPress = target;

        if (ev.eligibleForClick)
        {
            var pressed = ExecuteEvents.ExecuteHierarchy(target, ev, ExecuteEvents.pointerDownHandler)
                          ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target);
            ev.pointerPress = pressed;

            // Consecutive clicks on the same element count up (double, triple click).
            var now = Time.unscaledTime;
            ev.clickCount = pressed != null && pressed == lastClicked && now - lastClickTime < MultiClickTime ? lastClickCount + 1 : 1;
            ev.clickTime = now;

            // A control that takes no selection (navigation None, as the VR keyboard's keys) leaves
            // the selected field selected.
            var selectable = ExecuteEvents.GetEventHandler<ISelectHandler>(target);
            if (EventSystem.current != null && selectable != EventSystem.current.currentSelectedGameObject
                && selectable?.GetComponent<Selectable>()?.navigation.mode != Navigation.Mode.None)
                EventSystem.current.SetSelectedGameObject(selectable, ev);
        }

        var dragTarget = ExecuteEvents.GetEventHandler<IDragHandler>(target);
        if (dragTarget != null)
        {
            ev.pointerDrag = dragTarget;
            ExecuteEvents.Execute(dragTarget, ev, ExecuteEvents.initializePotentialDrag);
        }

        presses[button.Button] = new Press { Event = ev, DragTarget = dragTarget };
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (presses.ContainsKey(button.Button))
            return true;
        return button.StateData is AxisStateData && UiTargetOf(state) is { } target
               && ExecuteEvents.GetEventHandler<IScrollHandler>(target) != null;
    }

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (!presses.TryGetValue(button.Button, out var press))
        {
            // A scroll over an element that was not pressed. The wheel comes as IMGUI's delta (down
            // is positive); the UI's scrollDelta counts up as positive.
            if (button.StateData is AxisStateData axis && UiTargetOf(state) is { } target)
            {
                var scroll = NewEvent(c, button, state);
                scroll.scrollDelta = button.Button.IsKey(ButtonPressIdentifier.PressableButtons.MouseScroll) ? new Vector2(axis.Change.x, -axis.Change.y) : axis.Change;
                ExecuteEvents.ExecuteHierarchy(target, scroll, ExecuteEvents.scrollHandler);
            }
            return;
        }

        var ev = press.Event;
        var position = ScreenPositionOf(state);
        ev.delta = position - ev.position;
        ev.position = position;
        ev.ButtonState = button;
        ev.PointingState = state;
        ev.pointerCurrentRaycast = RaycastOf(state);

        if (press.DragTarget == null)
            return;

        if (!ev.dragging && (ev.position - ev.pressPosition).magnitude >= DragThreshold)
        {
            ev.dragging = true;
            ev.eligibleForClick = false;
            ExecuteEvents.Execute(press.DragTarget, ev, ExecuteEvents.beginDragHandler);
        }
        if (ev.dragging)
            ExecuteEvents.Execute(press.DragTarget, ev, ExecuteEvents.dragHandler);
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
        if (button.State == ButtonState.CurrButtonState.Canceled)
            handedOn[button.Button] = Time.frameCount;
        if (!presses.TryGetValue(button.Button, out var press))
            return;
        presses.Remove(button.Button);

        var ev = press.Event;
        ev.ButtonState = button;
        ev.PointingState = state;
        ev.position = ScreenPositionOf(state);
        ev.pointerCurrentRaycast = RaycastOf(state);
        var target = UiTargetOf(state);

        if (ev.pointerPress != null)
            ExecuteEvents.Execute(ev.pointerPress, ev, ExecuteEvents.pointerUpHandler);

        // A click needs the release over the element that was pressed.
        var clickHandler = target != null ? ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) : null;
        if (ev.eligibleForClick && ev.pointerPress != null && clickHandler == ev.pointerPress)
        {
            ev.pointerClick = clickHandler;
            ExecuteEvents.Execute(clickHandler, ev, ExecuteEvents.pointerClickHandler);
            lastClicked = ev.pointerPress;
            lastClickTime = ev.clickTime;
            lastClickCount = ev.clickCount;
        }

        if (ev.dragging)
        {
            if (target != null)
                ExecuteEvents.ExecuteHierarchy(target, ev, ExecuteEvents.dropHandler);
            ExecuteEvents.Execute(press.DragTarget, ev, ExecuteEvents.endDragHandler);
            ev.dragging = false;
        }

        ev.pointerPress = null;
        ev.rawPointerPress = null;
        ev.pointerDrag = null;

        // A release on a context menu's own button closes the menu.
        if ((button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) || button.Button.IsKey(ButtonPressIdentifier.PressableButtons.RightMouse)) && IsScreenUi(target))
            Velletra.UI.Content.ScreenUi_ContextMenus.ContextMenus?.HandleUiInteractionEnd(target);
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        if (hovered != null)
            ExecuteEvents.ExecuteHierarchy(hovered, NewEvent(c, null, null), ExecuteEvents.pointerExitHandler);
        hovered = null;
        presses.Clear();
    }

    public override Velletra.Base.Collections.Pair<T, GameObject> GetOverridingInteractedObject<T>()
    {
        var pressed = hovered;
        foreach (var press in presses.Values)
        {
            pressed = press.Event.pointerPress ?? press.DragTarget ?? pressed;
        }
        if (pressed == null)
            return null;
        return new Velletra.Base.Collections.Pair<T, GameObject>(pressed.GetComponentInAllParents<T>(), pressed);
    }

    /// <summary>
    /// The canvas element the pointer hits, or null when it hits no UI.
    /// </summary>
    private static GameObject UiTargetOf(PointingState state)
    {
        var hit = state?.ObjectRaycastedTo;
        if (hit == null || hit.GetComponentInAllParents<Canvas>() == null)
            return null;
        return hit;
    }

    /// <summary>
    /// Execute presses click; SecondaryExecute presses click only a VelletraButton that accepts right clicks.
    /// </summary>
    private static bool Clicks(ButtonState button, GameObject target)
    {
        if (button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute))
            return true;
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.SecondaryExecute)
               && ExecuteEvents.GetEventHandler<IPointerClickHandler>(target) is { } clicked
               && clicked.GetComponent<Velletra.UI.VelletraButton>() is { AcceptsRightClicks: true };
    }

    private static bool IsScreenUi(GameObject target)
    {
        var canvas = target != null ? target.GetComponentInAllParents<Canvas>() : null;
        return canvas != null && canvas.rootCanvas.renderMode != RenderMode.WorldSpace;
    }

    private static bool IsInteractable(GameObject target)
    {
        var selectable = target.GetComponentInAllParents<Selectable>();
        return selectable == null || selectable.IsInteractable();
    }

    private VelletraPointerEvent NewEvent(IContextAccessor c, ButtonState button, PointingState state)
    {
        var ev = new VelletraPointerEvent(c ?? Context, EventSystem.current, button, state)
        {
            position = ScreenPositionOf(state),
            pointerCurrentRaycast = RaycastOf(state),
            pointerEnter = hovered,
            button = PointerEventData.InputButton.Left,
        };
        return ev;
    }

    /// <summary>
    /// Where the pointer is on the screen: the cursor of a screen pointer; for a pointer with a
    /// camera (whose cursor is kept normalised), the point it aims at, as that camera sees it.
    /// </summary>
    private static Vector2 ScreenPositionOf(PointingState state)
    {
        var cam = state?.InputCamera;
        if (cam == null || state.InputState == null || state.InputState.IsScreenSpace)
            return state?.InputState?.CursorScreenSpacePosition ?? Vector2.zero;
        var screen = cam.WorldToScreenPoint(state.InputState.PointerRay.GetPoint(state.HitDistance > 0 ? state.HitDistance : 1f));
        return new Vector2(screen.x, screen.y);
    }

    /// <summary>
    /// The raycaster of events on canvases in the room: the pointer itself, whose camera (the
    /// pointing state's) sliders and drags need to map the pointer onto them (screen canvases
    /// need none). Kept on an inactive object, so the event system never asks it for hits of its own.
    /// </summary>
    private class PointerRaycaster : BaseRaycaster
    {
        public PointingState State;

        public override Camera eventCamera => State?.InputCamera;

        /// <summary>The canvas element the pointer hits.</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            if (UiTargetOf(State) != null)
                resultAppendList.Add(Result(State, this));
        }
    }

    private PointerRaycaster pointer;

    private RaycastResult RaycastOf(PointingState state)
    {
        var target = UiTargetOf(state);
        if (target == null || IsScreenUi(target))
            return Result(state, null);
        if (pointer == null)
        {
            var holder = new GameObject("Velletra UI Pointer");
            holder.SetActive(false);
            pointer = holder.AddComponent<PointerRaycaster>();
        }
        pointer.State = state;
        return Result(state, pointer);
    }

    private static RaycastResult Result(PointingState state, BaseRaycaster module)
    {
        return new RaycastResult
        {
            module = module,
            gameObject = state?.ObjectRaycastedTo,
            distance = state?.HitDistance ?? 0f,
            worldPosition = state?.HitPos ?? Vector3.zero,
            worldNormal = state?.HitNormal ?? Vector3.zero,
            screenPosition = ScreenPositionOf(state),
        };
    }
}
