/*
 * Duplicates a live object by replaying the operations that built it under a freshly minted root
 * id, then puts the copy into grab-and-move at the user's pointer. DuplicateObject clones the
 * original creation command and gets the rest from GetAllOps. GetAllOps gathers cloned id-modify
 * ops and nested-thing creation ops from the live journal, plus property assignment ops from
 * walking the source property tree through GetPropertyNodeOps and HandlePropertyConvertToOp. Every
 * op shares one batch string, the root create op is posted after all the others, and a delayed
 * retry loop waits for the new game object before the pickup starts. RelativeReferenceRewriter
 * rewrites references inside copied generators against the source root and property container.
 */
using Assets.Scripts.Misc;
using Velletra.Base.Math;
using Velletra.Comm;
using Velletra.Comm.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.Holo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Velletra.EngineConnector;

/// <summary>
/// Holds no state of its own; working data lives in the session singletons and in the ids and batch
/// string passed between the methods.
/// </summary>
public static class DuplicateObjectExecutor
{
    /// <summary>
    /// Posting order is fixed. The ops from GetAllOps (modify ops, then nested creates, then
    /// property updates) go out first, and the cloned root create op is appended after them. The
    /// same batch string is also handed to the pickup, so the movement mode carries the batch used
    /// by every op.
    /// </summary>
    public static void DuplicateObject(PropertyId objId, IContextAccessor context)
    {
        //If we're on the desktop, make sure to use the desktop mouse interaction point instead that velletraspatialtouch is still pressed
        if (context.IsDesktop())
            context = Singletons.DesktopScenePointerContext();

        // Normalizes the given id, for example a child node of the object, to its root, so the
        // whole object is copied and the journal and property lookups below use the root.
        objId = HelperFunctions.ToRootId(objId);

        // The new root is pushed under the objects container with a fresh id from the connection,
        // so it is distinct from the source object's id.
        var myNewRootId = PropertyDefs.ObjectsContainer.Push(Singletons.SessionController().conn.CreateNewUniqueObjectId()); //Specific root ID

        var batch = Guid.NewGuid().ToString(); //All will be the same batch

        var origOpCreate = Singletons.SessionController().CreateObjectController.GetCreateCommandOfId(objId);
        // I copy the command from the original thing
        var duplicateCreateOp = OpCreateObjectLive.FromPb(origOpCreate.ToPb());
        duplicateCreateOp.ObjectContextPath = myNewRootId; //It goes in my desired context
        duplicateCreateOp.ExecBatch = batch;
        // Reliable mode is set explicitly here and on every property update op, replacing whatever
        // mode the original create command carried.
        duplicateCreateOp.ExecMode = Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.Reliable;

        // GetAllOps needs the normalized source root for the journal and property lookups, and the
        // new root to re-root every copied id.
        var allOps = GetAllOps(objId, myNewRootId, batch);

        allOps.Add(duplicateCreateOp); //Create op is sent LAST
        // Ops are posted one at a time in list order, and nothing here waits for them to be
        // applied. The new game object may therefore not exist yet when TryDoPickup runs, which is
        // why it polls.
        foreach (var op in allOps)
            Singletons.SessionController().PostOperation(op);

        TryDoPickup(myNewRootId, context, batch);
    }
    
    /// <summary>
    /// Waits 0.1 seconds on the main thread, then looks up the duplicate's game object. If the
    /// tracker has not produced it yet, the method calls itself, which schedules another 0.1 second
    /// wait. It keeps polling this way until the object is found.
    /// </summary>
    private static void TryDoPickup(PropertyId newId, IContextAccessor context, string batch)
    {
        // Runs on Unity's main thread because it reads scene objects and switches interaction
        // modes; the last argument is the scheduled task's label.
        Singletons.Scheduler().ExecInMainThreadAfterDelay(0.1f, () =>
        {
            var duplicatedObj = Singletons.SessionObjectTracker().FindGameObjectWithId(newId);

            if (duplicatedObj != null)
            {
                var interactor = context.Get<ModeInteractor>();

                // The interactor's last pointing state supplies the hit position and controller
                // orientation that seed the movement, so the copy starts where the user is
                // pointing. On desktop this is the pointer context swapped in by DuplicateObject.
                var transferGrabData = interactor.LastPointingState;

                // The selection holds only the new root id, so the movement applies to the whole
                // copied object.
                var transferGrabbedSelection = new NodeSelection(newId);

                //Get info about how we will be grabbing this object
                var strategies = MovementStrategyPicker.SetStrategies(GrabbableData.MovementTypeEnum.CanGrabAndMove, duplicatedObj, transferGrabData, context.IsVr(), context);

                //Be moving it!
                var mm = new MovementMode(transferGrabbedSelection, transferGrabData.HitPos, transferGrabData.ControllerOrientation, strategies, false, batch);
                // The strategies depend on the CanGrabAndMove grab type, the found game object,
                // the pointing state and whether the context is VR. The resulting mode is
                // installed as transient on this context's ModeController.
                context.Get<ModeController>().SetTransientMode(mm);
            }
            else
                TryDoPickup(newId, context, batch);

        }, "TryDoPickup");

    }

    /// <summary>
    /// Builds the journal ops first and the property ops last. Cloned id-modify ops and cloned
    /// nested creation ops come from every journal object under the source root, and property
    /// update ops come from the source's property tree. Each cloned journal op gets the shared
    /// batch and an id re-rooted under the new root.
    /// </summary>
    private static List<OpLive> GetAllOps(PropertyId objId, PropertyId newRootId, string batch)
    {
        List<OpLive> ret = new List<OpLive>();

        var objs = Singletons.SessionController().LiveJournal.GetAllJournalObjectsUnderRoot(objId);

        foreach (var lobj in objs)
        {
            //Duplicate each object property creation op
            var objCreateOps = lobj.GetOriginalMultiEntryWatcher<OpModifyIdLive>().ActiveOps;

            foreach (var opi in objCreateOps)
            {
                // The op is rebuilt from its ToOp form, and the batch and target id are changed on
                // that rebuilt op rather than on the journal's entry.
                var op = OpLive.FromOp(opi.Op.ToOp()) as OpModifyIdLive; //clone it
                op.ExecBatch = batch;
                // Keeps only the MainId of the old ModifiedId and pushes it onto the new root, so
                // any path above that main id in the source is dropped. Example: an id whose main
                // id is M becomes the new root pushed with M.
                op.ModifiedId = newRootId.Push(op.ModifiedId.MainId());
                ret.Add(op);
            }

            //Create a new object creation op for each
            var nestedObjs = lobj.GetMultiEntryWatcher<PropertyId, OpCreateNewThingLive>(op => op.ObjectContextPath).ActiveOps;

            // This watcher keys nested creates by their ObjectContextPath. Each value is cloned
            // the same way and its ContextualId is re-rooted from its MainId.
            foreach (var opi in nestedObjs)
            {
                //We don't want the create op here which sends the nested object into a separate journal
                var op = OpLive.FromOp(opi.Value.Op.ToOp()) as OpCreateNewThingLive; //clone it
                op.ExecBatch = batch;
                op.ContextualId = newRootId.Push(op.ContextualId.MainId());
                ret.Add(op);
            }
        }

        //Gets nonvolatile property states of the object and its node tree, with Link ID pointing at AbsoluteId of node inside the old thing's tree
        var propNodeInOldTree = Singletons.SessionController().PropertiesSystem.SearchForContainer(objId);

        //Take all those nonvolatiles and make an op out of them inside the new property tree
        ret = ret.Concat(GetPropertyNodeOps(propNodeInOldTree.AbsoluteId, newRootId, propNodeInOldTree, newRootId, batch, true, false)).ToList();

        // Concat plus ToList runs the lazy property walk at this point, so property ops follow the
        // journal ops and come before the create op that DuplicateObject appends. The walk starts
        // from the source container's absolute id with deepCopyLinks true and includeInitValues
        // false. As a result, only live generator assignments with exportable identifiers are
        // copied.
        return ret;
    }

    //Returns a set of property assignment ops, one for each property that is exportable, of a specific node and all its children
    public static IEnumerable<OpLive> GetPropertyNodeOps(PropertyId srcRootId, PropertyId newRootId, PropertySetManager sourcePropertyNode, PropertyId newNodeId, string batch,
        bool deepCopyLinks, bool includeInitValues)
    {
        // Walks lazily and depth-first, yielding the node's own properties before descending. Each
        // property targets newNodeId pushed with the property identifier, and each child node is
        // walked with newNodeId pushed with the child's id, so the new ids mirror the source
        // tree's shape. srcRootId and newRootId pass through unchanged at every depth, and
        // properties that convert to null are skipped.
        foreach (var prop in sourcePropertyNode.AllProperties)
        {
            //Convert assignment to op
            var backingOp = HandlePropertyConvertToOp(srcRootId, newRootId, prop.Value, sourcePropertyNode, newNodeId.Push(prop.Value.Identifier), batch, deepCopyLinks, includeInitValues);

            if (backingOp != null)
                yield return backingOp;
        }

        foreach (var child in sourcePropertyNode.AllChildren)
        {
            // Recursive calls always pass deepCopyLinks as true. A false value therefore only
            // affects links on the node given to the outermost call, while includeInitValues is
            // passed down unchanged.
            foreach (var op in GetPropertyNodeOps(srcRootId, newRootId, child.Value, newNodeId.Push(child.Value.Id), batch, true, includeInitValues))
            {
                if (op != null)
                    yield return op;
            }
        }
    }

    //Gets the 0 or 1 ops that represent a given property's current state
    private static OpLive HandlePropertyConvertToOp(PropertyId srcRootId, PropertyId newRootId, IProperty prop, PropertySetManager propertyNode, PropertyId newPropId, string batch,
        bool deepCopyLinks, bool includeInitValues)
    {
        // Returns null in four cases: read-only properties, file-shared or local-only sync,
        // unrecognized property types, and properties with no usable live assignment when
        // includeInitValues is false. If metadata is missing, the null-coalescing treats the
        // property as writable and the sync switch falls to default, so conversion continues.
        if (prop.BaseMeta.Value?.Readonly ?? false)
            return null; //Don't include data for read only

        switch (prop.BaseMeta.Value?.SyncMethod)
        {
            case PropertyMetadata.Types.PropertySync.SharedViaFileStaticOrAnimated:
                return null; //Can't duplicate these right now
            case PropertyMetadata.Types.PropertySync.LocalOnly:
                return null; //Can't duplicate local only, obvi
            default:
                break;

        }

        // Assignment starts null and is filled by the type switch. The final null check turns any
        // branch that leaves it unset into a skipped property.
        var opPropUpdate = new OpPropertyUpdateLive() //Will have Values when we fill them in
        {
            Property = newPropId,
            Assignment = null,
            ExecBatch = batch,
            ExecMode = Velletra.Comm.Comm.LiveTypes.Operation.Types.OperationExecutionModeEnum.Reliable,
        };

        switch (prop)
        {
            // Every typed case follows one pattern. A live generator assignment is copied with its
            // own id and priority when that id is exportable or includeInitValues is set.
            // Otherwise, if includeInitValues is set, the current value is frozen into a constant
            // under the UserInitialized id and priority. Otherwise the property is skipped.
            case ScalarProperty asScalar:
                if (asScalar.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asScalar.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    // Scalar assignments differ from the other types: they carry an explicit Write
                    // method and set OverridingPriority instead of Priority. The converter
                    // receives RelativeReferenceRewriter as its callback, bound to the source root
                    // and this property's container id.
                    opPropUpdate.Assignment = new ScalarPropertyAssignmentLive()
                    {
                        AssignmentId = asScalar.LiveGeneratorAssignment.Value.identifier,
                        Method = Velletra.Comm.Comm.LiveTypes.ScalarPropertyAssignment.Types.ScalarPropertyMethod.Write,
                        OverridingPriority = asScalar.LiveGeneratorAssignment.Value.priority,
                        GeneratorPb = ScalarPropertyConverter.ToPb(asScalar.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId)),
                    };
                }
                else if (includeInitValues)
                {
                    // The current scalar value is cast to float to fill the constant field.
                    opPropUpdate.Assignment = new ScalarPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        OverridingPriority = WellKnownAssignmentIds.UserInitializedPriority,
                        Method = Velletra.Comm.Comm.LiveTypes.ScalarPropertyAssignment.Types.ScalarPropertyMethod.Write,
                        GeneratorPb = new ScalarPropertyValue()
                        {
                            Constant = (float)asScalar.Current.Value.Value
                        }
                    };
                }
                else
                    return null;
                break;
            case BooleanProperty asBoolean:
                if (asBoolean.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asBoolean.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    opPropUpdate.Assignment = new BooleanPropertyAssignmentLive()
                    {
                        AssignmentId = asBoolean.LiveGeneratorAssignment.Value.identifier,
                        GeneratorPb = BooleanPropertyConverter.ToPb(asBoolean.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId)),
                        Priority = asBoolean.LiveGeneratorAssignment.Value.priority
                    };
                }
                else if (includeInitValues)
                {
                    opPropUpdate.Assignment = new BooleanPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        Priority = WellKnownAssignmentIds.UserInitializedPriority,
                        GeneratorPb = new BooleanPropertyValue()
                        {
                            Constant = asBoolean.Current.Value.Value
                        }
                    };
                }
                else
                    return null;
                break;
            case ColorProperty asColor:
                if (asColor.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asColor.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    opPropUpdate.Assignment = new ColorPropertyAssignmentLive()
                    {
                        AssignmentId = asColor.LiveGeneratorAssignment.Value.identifier,
                        GeneratorPb = ColorPropertyConverter.ToPb(asColor.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId)),
                        Priority = asColor.LiveGeneratorAssignment.Value.priority
                    };
                }
                else if (includeInitValues)
                {
                    opPropUpdate.Assignment = new ColorPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        Priority = WellKnownAssignmentIds.UserInitializedPriority,
                        GeneratorPb = new ColorPropertyValue()
                        {
                            Constant = asColor.Current.Value.Value.ToPb()
                        }
                    };
                }
                else
                    return null;
                break;
            case StringProperty asString:
                if (asString.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asString.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    opPropUpdate.Assignment = new StringPropertyAssignmentLive()
                    {
                        AssignmentId = asString.LiveGeneratorAssignment.Value.identifier,
                        GeneratorPb = StringPropertyConverter.ToPb(asString.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId)),
                        Priority = asString.LiveGeneratorAssignment.Value.priority
                    };
                }
                else if (includeInitValues)
                {
                    opPropUpdate.Assignment = new StringPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        Priority = WellKnownAssignmentIds.UserInitializedPriority,
                        GeneratorPb = new StringPropertyValue()
                        {
                            Constant = asString.Current.Value.Value
                        }
                    };
                }
                else
                    return null;
                break;
            case VectorProperty asVector:
                if (asVector.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asVector.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    opPropUpdate.Assignment = new VectorPropertyAssignmentLive()
                    {
                        AssignmentId = asVector.LiveGeneratorAssignment.Value.identifier,
                        GeneratorPb = VectorPropertyConverter.ToPb(asVector.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId)),
                        Priority = asVector.LiveGeneratorAssignment.Value.priority
                    };
                }
                else if (includeInitValues)
                {
                    opPropUpdate.Assignment = new VectorPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        Priority = WellKnownAssignmentIds.UserInitializedPriority,
                        GeneratorPb = new Velletra.Comm.Comm.LiveTypes.VectorPropertyValue()
                        {
                            Constant = asVector.Current.Value.Value.ToPb()
                        }
                    };
                }
                else
                    return null;
                break;
            case TransformProperty asTransform:
                if (asTransform.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asTransform.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    opPropUpdate.Assignment = new TransformPropertyAssignmentLive()
                    {
                        AssignmentId = asTransform.LiveGeneratorAssignment.Value.identifier,
                        SetGeneratorPb = TransformSetGeneratorTranslator.ToPb(asTransform.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId)),
                        Priority = asTransform.LiveGeneratorAssignment.Value.priority
                    };
                }
                else if (includeInitValues)
                {
                    // The transform snapshot is turned into a constant generator with
                    // ToConstGenerator and converted with a null callback, so no reference
                    // rewriting is applied to it.
                    opPropUpdate.Assignment = new TransformPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        Priority = WellKnownAssignmentIds.UserInitializedPriority,
                        SetGeneratorPb = TransformSetGeneratorTranslator.ToPb(TransformSetGeneratorTranslator.ToConstGenerator(asTransform.Current.Value.Value), null)
                    };
                }
                else
                    return null;
                break;
            case JsonProperty asJson:
                if (asJson.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asJson.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    opPropUpdate.Assignment = new JsonPropertyAssignmentLive()
                    {
                        AssignmentId = asJson.LiveGeneratorAssignment.Value.identifier,
                        GeneratorPb = JsonPropertyConverter.ToPb(asJson.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId)),
                        Priority = asJson.LiveGeneratorAssignment.Value.priority
                    };
                }
                else if (includeInitValues)
                {
                    // The JSON snapshot is stored as text through ToJsonString in ConstantJson,
                    // not as a node.
                    opPropUpdate.Assignment = new JsonPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        Priority = WellKnownAssignmentIds.UserInitializedPriority,
                        GeneratorPb = new JsonPropertyValue()
                        {
                            ConstantJson = asJson.Current.Value.Value.ToJsonString()
                        }
                    };
                }
                else
                    return null;
                break;
            case LinkProperty asLink:
                if (asLink.LiveGeneratorAssignment.Value != null && (WellKnownAssignmentIds.IsExportable(asLink.LiveGeneratorAssignment.Value.identifier) || includeInitValues))
                {
                    // Conversion with the rewriter happens first; the block below then looks only
                    // at a constant link value in the result.
                    var asPb = LinkPropertyConverter.ToPb(asLink.LiveGeneratorAssignment.Value.data.Unwrap(), g => RelativeReferenceRewriter(g, srcRootId, prop.Container.AbsoluteId));

                    // With deepCopyLinks false, a relative constant link is resolved against this
                    // property node's absolute id. The copy then points at the same object the
                    // source pointed at, not at the matching node inside the new tree. An empty
                    // constant id drops the property entirely, and already-absolute ids are kept
                    // as they are.
                    if (!deepCopyLinks && asPb.Constant != null)
                    {
                        var parsedLinkObjRoot = new PropertyId(asPb.Constant.Id);

                        if (parsedLinkObjRoot.IsEmpty)
                            return null;

                        //If it links to another object, leave it linking to that specific one instead of relative to this new network
                        if (!parsedLinkObjRoot.IsAbsolute)
                        {
                            var absIdOfLinkObjectRoot = PropertyId.Resolve(propertyNode.AbsoluteId, parsedLinkObjRoot);

                            asPb = new LinkPropertyValue()
                            {
                                Constant = absIdOfLinkObjectRoot.ToPb()
                            };
                        }
                    }

                    opPropUpdate.Assignment = new LinkPropertyAssignmentLive()
                    {
                        AssignmentId = asLink.LiveGeneratorAssignment.Value.identifier,
                        GeneratorPb = asPb,
                        Priority = asLink.LiveGeneratorAssignment.Value.priority
                    };
                }
                else if (includeInitValues)
                {
                    // On the snapshot path, a null or empty current link produces no op.
                    var val = asLink.Current.Value.Value;

                    if (val == null || val.IsEmpty)
                        return null; //Can't set to nothing, we don't care

                    // With deepCopyLinks false the value is resolved against the node's absolute
                    // id, as above; with it true the stored id is copied unchanged.
                    if (!deepCopyLinks)
                        val = PropertyId.Resolve(propertyNode.AbsoluteId, val); //Make it absolute so it links to the original

                    opPropUpdate.Assignment = new LinkPropertyAssignmentLive()
                    {
                        AssignmentId = WellKnownAssignmentIds.UserInitialized,
                        Priority = WellKnownAssignmentIds.UserInitializedPriority,
                        GeneratorPb = new LinkPropertyValue()
                        {
                            Constant = val.ToPb()
                        }
                    };
                }
                else
                    return null;
                break;
            // Property types not listed above leave Assignment null and are dropped by the check
            // below.
            default:
                break;
        }

        if (opPropUpdate.Assignment == null)
            return null; //Just skip the op then

        return opPropUpdate;
    }

    //By default all relative references must be relative back to a source node
    private static IGenerator RelativeReferenceRewriter(this IGenerator generator, PropertyId srcRootId, PropertyId srcPropContainerId)
    {
        // Returns a new generator for reference and expression types, and returns any other
        // generator, such as a constant, unchanged. For a reference generator, a relative Ref is
        // first resolved against the source property's container into an absolute id. That
        // absolute id, the source root and the container id are then passed to
        // MakeRelativeOrLeaveAbsoluteIfAChildOf, and a new reference of the same type wraps the
        // result.
        switch (generator)
        {
            case BooleanGeneratorRef bg:
                return new BooleanGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            case ScalarGeneratorRef bg:
                return new ScalarGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            case VectorGeneratorRef bg:
                return new VectorGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            case ColorGeneratorRef bg:
                return new ColorGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            case StringGeneratorRef bg:
                return new StringGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            case LinkGeneratorRef bg:
                return new LinkGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            case TransformSetGeneratorRef bg:
                return new TransformSetGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            case JsonGeneratorRef bg:
                return new JsonGeneratorRef(PropertyId.MakeRelativeOrLeaveAbsoluteIfAChildOf(srcRootId, srcPropContainerId, bg.Ref.IsAbsolute ? bg.Ref : PropertyId.Resolve(srcPropContainerId, bg.Ref)));
            // Expression generators are rewritten as text. Every occurrence of the source root
            // id's string form in the JS function is replaced with the relative path from the
            // container to the root. Because this is a plain substring replacement, any matching
            // text in the script is replaced, not only identifiers.
            case BooleanGeneratorExpression bg:
                return new BooleanGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            case ScalarGeneratorExpression bg:
                return new ScalarGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            case VectorGeneratorExpression bg:
                return new VectorGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            case ColorGeneratorExpression bg:
                return new ColorGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            case StringGeneratorExpression bg:
                return new StringGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            case LinkGeneratorExpression bg:
                return new LinkGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            case TransformSetGeneratorExpression bg:
                return new TransformSetGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            case JsonGeneratorExpression bg:
                return new JsonGeneratorExpression(bg.JsFunction.Replace(srcRootId.ToString(), PropertyId.RelativeFromTo(srcPropContainerId, srcRootId).ToString()));
            default:
                break;
        }

        // Reached for every generator kind outside the sixteen cases above; the same instance is
        // handed back to the converter.
        return generator;
    }
}
