/*
 * A gizmo part that starts moving the selection when it is pressed with an Execute-category
 * button. Awake caches the material of the first child renderer and its starting _Transparency.
 * Pointing at the part lowers the transparency to 0.1, and pointing away restores the cached
 * value. Setup must run before any interaction, because the allowed check reads objToMove and
 * begin reads the selection and the strategy generator. On begin it builds a MovementMode from the
 * hit position and controller orientation, then hands it to the ModeController as a transient
 * mode.
 */
using System;
using Assets.Scripts.Misc;
using Velletra.Base.Settings;
using UnityEngine;
using UnityEngine.Events;


public class GizmoComponentGrabber : MonoBehaviour, IUiInputReceiver
{
    /// <summary>
    /// The shader property id is looked up once, so the SetFloat calls skip the string lookup.
    /// </summary>
    static readonly int Transparency = Shader.PropertyToID("_Transparency");

    Func<ISelection, Transform, Vector3, MovementStrategySet> stratGen;
    Material material;
    IReadonlySetting<Transform> objToMove;
    IReadonlySetting<ISelection> selectionToManipulate;
    float initialTransparency;

    void Awake()
    {
        Renderer rend = gameObject.GetComponentInChildren<Renderer>();
        if (rend != null)
        {
            // Reading rend.material gives a per-renderer material instance, so transparency
            // changes affect only this gizmo part.
            material = rend.material;
            initialTransparency = rend.material.GetFloat(Transparency);
        }
    }


    public void Setup(Func<ISelection, Transform, Vector3, MovementStrategySet> stratGen,
        IReadonlySetting<ISelection> selectionToManipulate, IReadonlySetting<Transform> objToMove)
    {
        this.stratGen = stratGen;
        this.objToMove = objToMove;
        this.selectionToManipulate = selectionToManipulate;
    }

    public bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Interaction is refused while the target setting holds no transform, so begin never runs
        // without something to move.
        return button.Button.IsCategory(ButtonIdentifier.ButtonCategory.Execute) && objToMove.Value != null;
    }

    public void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
        var mod = new MovementMode(selectionToManipulate.Value, state.HitPos,
            state.ControllerOrientation, stratGen(selectionToManipulate.Value, transform, state.HitPos));
        c.Get<ModeController>().SetTransientMode(mod);
    }

    public void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
    }

    public bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state)
    {
        // Changes are never accepted, because after begin the transient mode drives the move.
        return false;
    }

    public void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
    }

    public bool ReceivePointingAllowed(IContextAccessor context, PointingState state)
    {
        return true;
    }

    public void ReceivePointingBegin(IContextAccessor context, PointingState state)
    {
        material?.SetFloat(Transparency, .1f);
    }

    public void ReceivePointing(IContextAccessor c, PointingState state)
    {
    }

    public void ReceivePointingEnd(IContextAccessor context, PointingState state)
    {
        material?.SetFloat(Transparency, initialTransparency);
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public string GetContextName()
    {
        return "Move Object";
    }

    public bool DependentOnInteractionPermissions => true;
    public int PriorityLevel => 1;
    public CursorData OverridingCursor { get; }
}
