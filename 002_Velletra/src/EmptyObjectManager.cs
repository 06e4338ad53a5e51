/*
 * Placeholder object manager. Setup marks the object as the downloading menu type, gives nobody
 * any access and reports loading complete at once. Shutdown only sets the destroyed status, and
 * Activate and Deactivate do nothing.
 */
using Assets.Scripts.ObjectsSystem;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using UnityEngine;

public class EmptyObjectManager : AObjectTypeManager
{
    public EmptyObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
        : base(oid, opid, ultraParent, propertyContainer)
    {
        
    }

    public void Setup()
    {
        ObjectTypeIdentifier.ObjectType.Value = Velletra.EngineConnector.ObjectTypeIdentifier.MenuType.downloading;
        ObjectTypeIdentifier.AccessAs.Value = ObjectMemberEntityType.Nobody;
        ObjectTypeIdentifier.AccessLevel.Value = ObjectMemberAccess.None;
        status.Value = ObjectLoadStatusEnum.Complete;
    }

    public override void Activate()
    {
    }

    public override void Deactivate()
    {
    }

    public override void Shutdown()
    {
        status.Value = ObjectLoadStatusEnum.Destroyed;
    }
}
