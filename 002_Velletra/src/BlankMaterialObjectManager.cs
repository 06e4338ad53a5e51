/*
 * Builds an object that consists only of a material. Setup creates a material from the
 * "Velletra/Lit" shader and wraps it in a UnityMaterialImplementation. It binds that wrapper to
 * the object's property container through MaterialPropertyBindings, registers the type metadata
 * and two container contexts, then marks loading complete. Shutdown reverses this: it runs the
 * common shutdown, marks the object destroyed, disposes the bindings and destroys the material.
 * Activate and Deactivate are empty.
 */
using Assets.Scripts.ObjectsSystem;
using Velletra.Base;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.EngineConnector.LiveUnityManagement;
using Velletra.EngineConnector.PropRenderers;
using Velletra.EngineConnector.UnityServices;
using UnityEngine;
using ILogger = Velletra.Base.Logging.ILogger;

/// <summary>
/// Manages a material-only object with no scene geometry: a Velletra/Lit material whose values are
/// driven by the object's properties.
/// </summary>
public class BlankMaterialObjectManager : AObjectTypeManager
{
    public ContentTypeBlankMaterial ContentType { get; private set; }
    public Material mat;
    MaterialPropertyBindings propsManager;

    public BlankMaterialObjectManager(PropertyId oid, OperationIdLive opid, GameObject ultraParent, PropertySetManager propertyContainer)
        : base(oid, opid, ultraParent, propertyContainer)
    {
    }

    public void Setup(ContentTypeBlankMaterial bm)
    {
        ContentType = bm;

        // Each manager owns its own material instance, and Shutdown destroys it, so the material
        // must not be shared with other owners.
        mat = new Material(Shader.Find("Velletra/Lit"));

        var mr = new UnityMaterialImplementation(mat, null);
        // Asset fetching for the material is routed through this object's own property container.
        mr.SetAssetFetchLogic(ObjectPropertiesContainer);

        // The lambda receives a property id and an action and passes them to the content policy
        // check in the reverse order, which is the order EvaluateContentPolicy takes.
        propsManager = new MaterialPropertyBindings(mr, null,
                (pId, action) => RoleAndPermissionHelpers.EvaluateContentPolicy(action, pId));

        //Setup some required properties
        Reg(ObjectPropertiesContainer.DefineStringProperty("type", "part", PropertyDefs.PropertyContext_Type_Meta));
        Reg(ObjectPropertiesContainer.DefineStringProperty("parttype", "material", PropertyDefs.PropertyContext_PartType_Meta));

        // Binds the material to the container's properties after the two metadata properties exist
        // and before the contexts below are added.
        propsManager.Setup(ObjectPropertiesContainer);

        //Add container contexts
        Reg(ObjectPropertiesContainer.AddContext(new HoloMaterialContext(mat)));
        Reg(ObjectPropertiesContainer.AddContext(new MaterialThumbnailContext(mr, ThumbnailRenderer.Instance)));

        // Setup is synchronous, so the object reports Complete as soon as the contexts are
        // registered.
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
        // The shared base shutdown runs first, and the bindings are disposed before the material
        // they drive is destroyed.
        CommonShutdown(null);

        status.Value = ObjectLoadStatusEnum.Destroyed;
        propsManager?.Dispose();
        GameObject.Destroy(mat);
    }
}
