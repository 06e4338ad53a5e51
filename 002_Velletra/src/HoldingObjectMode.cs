/*
 * Represents the state of holding an object, resolved from its property id when the mode is
 * created. While held, the mode claims no interactions and blocks pointing. When the mode shuts
 * down, it posts the object's final local transform to the session controller under the transient
 * operation's id. The hold ends when another mode calls TryDropHeldObject, which returns the mode
 * controller to its explicit mode. When the mode was entered with receiveExistingInput set, the
 * first such call is swallowed.
 */
using Velletra.Base.Collections;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.EngineConnector;
using Velletra.UI.Content;
using static Velletra.UI.Content.AssetsAccessor;
using UnityEngine;
using ComLocal = Velletra.Comm.Comm.LocalTypes;

public class HoldingObjectMode : AMode
{
    private PropertyId idToMove;
    private GameObject objToMove;
    private LiveOpHandler<ComLocal.OpPropertyUpdateLive> transientOp;
    /// <summary>
    /// When true, the next TryDropHeldObject call is ignored, so the click that started the hold
    /// does not also end it.
    /// </summary>
    private bool receiveExistingInput;

    public HoldingObjectMode (PropertyId idToMove, LiveOpHandler<ComLocal.OpPropertyUpdateLive> transientOp,
        bool receiveExistingInput = false)
    {
        this.transientOp = transientOp;
        this.idToMove = idToMove;
        // The GameObject is looked up once at construction, and ShutdownMode reads its transform
        // later.
        this.objToMove = Singletons.SessionObjectTracker().FindGameObjectWithId(idToMove);
        this.receiveExistingInput = receiveExistingInput;
    }

    public override void SetupMode(IContextAccessor c)
    {
        base.SetupMode(c);
        c.Get<ControllerAudioManager>().TryPlaySingleClip(Sounds.Instance.StringToAudioClip("setDownWood"));
    }

    public override void ShutdownMode(IContextAccessor c)
    {
        //input model destroys the cache to simulate revert
        if (objToMove.NullOrDestroyed())
            return;

        // Position, Euler rotation and scale are all sent as constant values in local space, read
        // from the object's transform at the moment of shutdown.
        var opPb = new ComLocal.OpPropertyUpdateLive
        {
            //Use last propertyvalue from message received from server to avoid 'weird' animation moving objects after setting down
            Property = idToMove.Push("transform"),
            Assignment = new ComLocal.TransformPropertyAssignmentLive
            {
                SetGeneratorPb = new TransformSet
                {
                    Srt = new TransformSetSRT
                    {
                        TransformPos = new VectorPropertyValue { Constant = objToMove.transform.localPosition.ToFloat4().ToPb() },
                        RotationEuler = new VectorPropertyValue { Constant = objToMove.transform.localEulerAngles.ToFloat4().ToPb() },
                        Scale = new VectorPropertyValue { Constant = objToMove.transform.localScale.ToFloat4().ToPb() },
                    }
                }
            }
        };

        // Posting under the transient op's unique id links this final update to the live operation
        // that moved the object.
        Singletons.SessionController().PostOperation(opPb, transientOp.UniqueTransientId);
    }

    public override void ReceivePointing(IContextAccessor c, PointingState state)
    {
    }

    /// <summary>
    /// Always false, so this mode never takes button interactions itself.
    /// </summary>
    public override bool ReceiveInteractionAllowed(IContextAccessor c, ButtonState button, PointingState state) => false;

    public override void ReceiveInteractionBegin(IContextAccessor c, ButtonState button, PointingState state)
    {
    }

    public override void ReceiveInteractionEnd(IContextAccessor c, ButtonState button, PointingState state)
    {
    }

    public void TryDropHeldObject()
    {
        //Don't return to draw mode the same frame after entering this mode
        if (receiveExistingInput)
        {
            // The flag is consumed here, so the following call goes on to drop the object.
            receiveExistingInput = false;
            return;
        }

        Context.Get<ModeController>().ReturnToExplicitMode();
    }

    public override bool ReceiveChangeAllowed(IContextAccessor c, ButtonState button, PointingState state) => false;

    public override void ReceiveChange(IContextAccessor c, ButtonState button, PointingState state)
    {
    }

    /// <summary>
    /// Pointing is blocked for as long as an object is held, while UI interactions stay enabled.
    /// </summary>
    public override bool BlocksPointing => true;
    public override bool DisablesUiInteractions => false;

    /// <summary>
    /// Reports no overriding object: a default T paired with a null GameObject.
    /// </summary>
    public override Pair<T, GameObject> GetOverridingInteractedObject<T>() => new Pair<T, GameObject>(default(T), null);
}
