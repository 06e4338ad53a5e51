/*
 * Describes one input event: which button, whether it was pressed, released, changed or canceled,
 * and a payload whose type depends on the input. Payloads include modifier flags for clicks, axis
 * deltas for drags and two touch points. The payload starts as EmptyStateData and a null
 * constructor argument keeps it, so the constructor never leaves it null. Most payload types
 * compare by value with an exact type check, while PenTapContinuationIdentifier and TouchStateData
 * keep reference equality.
 */
using System;
using UnityEngine;

public class ButtonState
{
    public enum CurrButtonState { Pressed, Released, Changed, Canceled }

    /// <summary>
    /// True only for Pressed. Changed events are neither Down nor UpOrCanceled, so consumers must
    /// test Changed on its own.
    /// </summary>
    public Boolean Down
    {
        get { return State == CurrButtonState.Pressed; }
    }

    public Boolean UpOrCanceled
    {
        get { return State == CurrButtonState.Released || State == CurrButtonState.Canceled; }
    }

    public Boolean Changed
    {
        get { return State == CurrButtonState.Changed; }
    }

    public ButtonIdentifier       Button;
    public CurrButtonState        State;
    /// <summary>
    /// Not set by the constructor, so it stays false until a caller assigns it.
    /// </summary>
    public bool                   WasDragged;

    public IButtonStateData       StateData                 = new EmptyStateData();

    public ButtonState(ButtonIdentifier button, CurrButtonState state, IButtonStateData extraData = null)
    {
        Button = button;
        State = state;

        if (extraData == null) return;
        StateData = extraData;
    }

    public override string ToString() { return Button + " is " + State + ", data = " + StateData; }
}

public class EmptyStateData : IButtonStateData
{
    /// <summary>
    /// Any two EmptyStateData instances are equal, which matches their constant hash of 0.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }
        return true;
    }

    public override int GetHashCode() => 0;
    public override string ToString() => "No Extra Data";
}

public class TwoTouchStateData : IButtonStateData
{
    public Vector2 PositionA                        = Vector2.zero;
    public Vector2 PositionB                        = Vector2.zero;
    public Vector2 DeltaPosA                        = Vector2.zero;
    public Vector2 DeltaPosB                        = Vector2.zero;

    /// <summary>
    /// Parameters alternate position and delta per point (A, delta A, B, delta B), which differs
    /// from the field order.
    /// </summary>
    public TwoTouchStateData(Vector2 posA, Vector2 delPosA, Vector2 posB, Vector2 delPosB)
    {
        PositionA = posA;
        DeltaPosA = delPosA;
        PositionB = posB;
        DeltaPosB = delPosB;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }

        var o = (TwoTouchStateData) obj;
        return o.PositionA.Equals(PositionA) && o.PositionB.Equals(PositionB) && o.DeltaPosA.Equals(DeltaPosA) && o.DeltaPosB.Equals(DeltaPosB);
    }

    public override int GetHashCode() { return 17 + PositionA.GetHashCode() * (17 + PositionB.GetHashCode() * (17 + DeltaPosA.GetHashCode() * (17 + DeltaPosB.GetHashCode()))); }
    public override string ToString() { return PositionA.ToString() + ", " + PositionB + ", " + DeltaPosA + ", " + DeltaPosB; }
}

/// <summary>
/// Has no fields, so its type alone carries the meaning. It keeps reference equality, so two
/// instances never compare equal.
/// </summary>
public class PenTapContinuationIdentifier : IButtonStateData
{
    public PenTapContinuationIdentifier() {}
}

/// <summary>
/// Has the same three flags as KeyboardStateData, but the exact type check in Equals keeps a click
/// and a key press with equal flags unequal.
/// </summary>
public class ClickStateData : IModifiersButtonStateData
{
    /// <summary>
    /// Private setters fix the flags at construction.
    /// </summary>
    public bool ShiftDown                              { get; private set; }
    public bool CtrlDown                               { get; private set; }
    public bool AltDown                                { get; private set; }

    public ClickStateData(bool shift, bool ctrl, bool alt)
    {
        ShiftDown = shift;
        CtrlDown = ctrl;
        AltDown = alt;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }

        var o = (ClickStateData) obj;
        return o.ShiftDown == ShiftDown && o.CtrlDown == CtrlDown && o.AltDown == AltDown;
    }

    public override int GetHashCode() { return 17 + ShiftDown.GetHashCode() * (17 + CtrlDown.GetHashCode()); }
    public override string ToString() { return $"shift = {ShiftDown}, ctrl = {CtrlDown}, alt = {AltDown}"; }
}

public class KeyboardStateData : IModifiersButtonStateData
{
    public bool ShiftDown                              { get; private set; }
    public bool CtrlDown                               { get; private set; }
    public bool AltDown                                { get; private set; }

    public KeyboardStateData(bool shift, bool ctrl, bool alt)
    {
        ShiftDown = shift;
        CtrlDown = ctrl;
        AltDown = alt;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }

        var o = (KeyboardStateData) obj;
        return o.ShiftDown == ShiftDown && o.CtrlDown == CtrlDown && o.AltDown == AltDown;
    }

    public override int GetHashCode() { return 17 + ShiftDown.GetHashCode() * (17 + CtrlDown.GetHashCode()); }
    public override string ToString() { return $"shift = {ShiftDown}, ctrl = {CtrlDown}, alt = {AltDown}"; }
}

public class AxisStateData : IButtonStateData
{
    public Vector2 NewAxis                             = Vector2.zero;
    public Vector2 PrevAxis                            = Vector2.zero;
    /// <summary>
    /// Example: NewAxis (3, 1) and PrevAxis (1, 1) give a Change of (2, 0).
    /// </summary>
    public Vector2 Change                              => NewAxis - PrevAxis;

    public AxisStateData(Vector2 newAxis, Vector2 prevAxis)
    {
        NewAxis = newAxis;
        PrevAxis = prevAxis;
    }

    /// <summary>A lone delta: PrevAxis stays zero, so Change is the delta.</summary>
    public AxisStateData(Vector2 delta) : this(delta, Vector2.zero) { }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }

        var o = (AxisStateData) obj;
        return o.NewAxis.Equals(NewAxis) && o.PrevAxis.Equals(PrevAxis);
    }

    public override int GetHashCode() { return 17 + NewAxis.GetHashCode() * (17 + PrevAxis.GetHashCode()); }
    /// <summary>
    /// Prints PrevAxis before NewAxis.
    /// </summary>
    public override string ToString() { return PrevAxis + " => " + NewAxis; }
}

public class AxisHoveredData : IButtonStateData
{
    public bool                       Hovered;

    public AxisHoveredData(bool hovered)
    {
        Hovered = hovered;
    }

    public override bool Equals(object obj)
    {
        if (obj == null || this.GetType() != obj.GetType())
        {
            return false;
        }

        var o = (AxisHoveredData) obj;
        return o.Hovered.Equals(Hovered) && o.Hovered.Equals(Hovered);
    }

    public override int GetHashCode() { return 17 + Hovered.GetHashCode() * (17 + Hovered.GetHashCode()); }
    public override string ToString() { return "Hovered = " + Hovered; }
}

public class TouchStateData : IButtonStateData
{
    /// <summary>
    /// Spatial delta from the last input event, from the event location to the current most-recent location.
    /// </summary>
    public Vector2 Delta = Vector2.zero;

    /// <summary>
    /// Denotes whether the current input has been dragged beyond a distance threshold where tap should no
    /// longer apply.
    /// </summary>
    public bool WasDraggedInInputHandler;

    /// <summary>
    /// v becomes Delta and b becomes WasDraggedInInputHandler; the type has no Equals override.
    /// </summary>
    public TouchStateData(Vector2 v, bool b)
    {
        Delta = v;
        WasDraggedInInputHandler = b;
    }
}
