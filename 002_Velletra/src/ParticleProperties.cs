/*
 * Publishes a particle system's settings as properties in a property container, and binds them
 * back so that changes to those properties are written into the ParticleSystem. Setup resolves the
 * container and defines the generic part properties. It links the renderer's material and, for
 * mesh-shaped emitters, the shape mesh. It also exposes start colour, start size, max particles
 * and emission rate. The start-size properties are rebuilt whenever systemStartSize3D changes:
 * either the uniform pair or the per-axis X/Y/Z set is defined, the other set is disposed through
 * the Unhook methods, and the handles for both sets are kept in the fields.
 */
using System;
using System.Linq;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Objects;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleProperties : APropertyBoundComponent, IPropertyBoundComponentAlternatePath
{
    #region Properties

    /// <summary>
    /// Setup searches for the container at the path made of ../ followed by this value.
    /// </summary>
    public string ParticleComponentId;

    /// <summary>
    /// Exposes the same value through IPropertyBoundComponentAlternatePath.
    /// </summary>
    public string ComponentId => ParticleComponentId;

    #endregion

    #region Full Container

    public override void Setup(PropertySetManager contextcontainer)
    {
        #region Set Up Properties

        // If no container ID is given, defaults to the context container
        container = !string.IsNullOrWhiteSpace(ParticleComponentId)
            ? contextcontainer.SearchForContainer(new($"../{ParticleComponentId}"))
            : contextcontainer;

        #region Declarations
        
        // The same accessor is used for the mesh id lookup further down.
        var idProvider = gameObject.GetComponentInAllParents<HoloComponentAccessor>();
        var system   = GetComponent<ParticleSystem>();
        // Unity's module structs pass their setters through to the owning ParticleSystem, so the
        // copies captured by the binding lambdas below still change the live system.
        var main     = system.main;
        var renderer = GetComponent<ParticleSystemRenderer>();
        
        #region Weird fucking adjustment required to get the size to stay.  I shouldn't need this.
        
        //This is very important for importing.  Otherwise it goes to zero scale.
        main.scalingMode = ParticleSystemScalingMode.Hierarchy;
        
        #endregion

        var emi = system.emission;
        #endregion
        #region Generic Properties
        Reg(container.DefineStringProperty("type",      "part",                     PropertyDefs.PropertyContext_Type_Meta));
        Reg(container.DefineStringProperty("parttype",  "particles",                PropertyDefs.PropertyContext_PartType_Meta));
        Reg(container.DefineStringProperty("name",      gameObject.name,            PropertyDefs.Objects_Name_Meta));
        // The parent link is built from the context container's Id, not from the resolved
        // container.
        Reg(container.DefineLinkProperty  ("parent",    new($"../{contextcontainer.Id}"),    PropertyDefs.Objects_Parent_Meta));
        
        var t = HelperFunctions.ToRootId(container.AbsoluteId);

        var lin = renderer.sharedMaterial;
        var fp = gameObject.GetComponentInAllParents<HoloComponentAccessor>().IdComponents.GetByObject(lin).FirstOrDefault();

        // The material link is empty when the shared material has no registered id or the
        // container has no root id; otherwise it is the root id with the material's id pushed onto
        // it.
        PropertyId empProp;
        if (string.IsNullOrEmpty(fp) || t == null)
        {
            empProp = PropertyId.Empty;
        }
        else
        {
            empProp = t.Push(fp);
        }
        
        // Defined with -1 and not bound to anything here.
        Reg(container.DefineScalarProperty("playbackLayer",  -1, PropertyDefs.Objects_PlaybackLayer_Meta));

        var matProp = container.DefineLinkProperty(PropertyDefs.Objects_Material(0), empProp, PropertyDefs.Objects_Material_ParticleMeta);
        Reg(matProp);
        // Each change to material slot 0 goes through UpdateMaterialSource, which replaces the
        // material loader.
        var materialBind = container.GetLinkProperty(PropertyDefs.Objects_Material(0)).Bind(UpdateMaterialSource);
        Reg(materialBind);
        #endregion
        #region Particle System Properties

        #region Starting Color
        // As written, a colour property is exposed either for a single-colour start, or for a
        // two-colour start when neither colour-by-speed nor colour-over-lifetime is enabled.
        if (main.startColor.mode == ParticleSystemGradientMode.Color || 
            main.startColor.mode == ParticleSystemGradientMode.TwoColors &&
            !system.colorBySpeed.enabled && 
            !system.colorOverLifetime.enabled)
        {
            var col = container.DefineColorProperty("systemStartColor",   main.startColor.color.ToColor4F(),   PropertyDefs.Objects_ParticleSystemStartColor_Meta);
            Reg(col);

            // Assigning a Color turns the start colour into a one-colour MinMaxGradient, so an
            // edit here drops a second colour if there was one.
            var sysColor = container.GetColorProperty("systemStartColor").Bind((s) => main.startColor = s.ToColor());
            Reg(sysColor);

            if (main.startColor.mode == ParticleSystemGradientMode.TwoColors)
            {
                // This uses its own key for the max colour, with the max colour's meta.
                var col2 = container.DefineColorProperty("systemStartColorMax",   main.startColor.colorMax.ToColor4F(),   PropertyDefs.Objects_ParticleSystemStartColorMax_Meta);
                Reg(col2);

                // The bound value becomes the max colour. The min colour is read back from the
                // single colour property's current value.
                container.GetColorProperty("systemStartColorMax").Bind((s) => main.startColor = new ParticleSystem.MinMaxGradient(container.GetColorProperty("systemStartColor").Current.Value.Value.ToColor() , s.ToColor()));
            }
        }
        #endregion
        
        var start3d = container.DefineBooleanProperty("systemStartSize3D", main.startSize3D, PropertyDefs.Objects_ParticleSystemStartSize3D_Meta);
        Reg(start3d);

        // When the value is true, the uniform size properties are unhooked and per-axis ones are
        // defined. When it is false, the per-axis ones are unhooked and the uniform ones are
        // defined. In both branches, min properties are created only when the start size uses
        // TwoConstants.
        var bind3d = container.GetBooleanProperty("systemStartSize3D").Bind(s =>
        {
            main.startSize3D = s;

            if (s)
            {
                Unhook2D();

                if (main.startSize.mode == ParticleSystemCurveMode.TwoConstants)
                {
                    startSizeMinX = container.DefineScalarProperty("systemStartSizeMinX",main.startSizeX.constantMin, PropertyDefs.Objects_ParticleSystemStartSizeMinX_Meta);
                    startSizeMinY = container.DefineScalarProperty("systemStartSizeMinY",main.startSizeY.constantMin, PropertyDefs.Objects_ParticleSystemStartSizeMinY_Meta);
                    startSizeMinZ = container.DefineScalarProperty("systemStartSizeMinZ",main.startSizeZ.constantMin, PropertyDefs.Objects_ParticleSystemStartSizeMinZ_Meta);
                }
                startSizeMaxX = container.DefineScalarProperty("systemStartSizeMaxX", main.startSizeX.constantMax, PropertyDefs.Objects_ParticleSystemStartSizeMaxX_Meta);
                startSizeMaxY = container.DefineScalarProperty("systemStartSizeMaxY", main.startSizeY.constantMax, PropertyDefs.Objects_ParticleSystemStartSizeMaxY_Meta);
                startSizeMaxZ = container.DefineScalarProperty("systemStartSizeMaxZ", main.startSizeZ.constantMax, PropertyDefs.Objects_ParticleSystemStartSizeMaxZ_Meta);

                // In TwoConstants mode, the axis minimum is read from its min property; otherwise
                // min equals max. For example, a Constant curve with maxX 2 becomes constant 2,
                // and a TwoConstants curve with minX 0.5 and maxX 2 becomes the range 0.5 to 2.
                startSizeMaxBndX = container.GetScalarProperty("systemStartSizeMaxX").Bind((maxX) => {
                    main.startSizeX = BindSize(main.startSizeX, main.startSize.mode == ParticleSystemCurveMode.TwoConstants ? (float)container.GetScalarProperty("systemStartSizeMinX").Current.Value.Value : (float)maxX, (float)maxX);});       
                startSizeMaxBndY = container.GetScalarProperty("systemStartSizeMaxY").Bind((maxY) => {
                    main.startSizeY = BindSize(main.startSizeY, main.startSize.mode == ParticleSystemCurveMode.TwoConstants ? (float)container.GetScalarProperty("systemStartSizeMinY").Current.Value.Value : (float)maxY, (float)maxY);});
                startSizeMaxBndZ = container.GetScalarProperty("systemStartSizeMaxZ").Bind((maxZ) => {
                    main.startSizeZ = BindSize(main.startSizeZ, main.startSize.mode == ParticleSystemCurveMode.TwoConstants ? (float)container.GetScalarProperty("systemStartSizeMinZ").Current.Value.Value : (float)maxZ, (float)maxZ);});

                if (main.startSize.mode == ParticleSystemCurveMode.TwoConstants)
                {
                    startSizeMinBndX = container.GetScalarProperty("systemStartSizeMinX").Bind(minX => {
                        main.startSizeX = BindSize(main.startSizeX, (float)minX, (float)container.GetScalarProperty("systemStartSizeMaxX").Current.Value.Value);});
                    startSizeMinBndY = container.GetScalarProperty("systemStartSizeMinY").Bind(minY => {
                        main.startSizeY = BindSize(main.startSizeY, (float)minY, (float)container.GetScalarProperty("systemStartSizeMaxY").Current.Value.Value);});
                    startSizeMinBndZ = container.GetScalarProperty("systemStartSizeMinZ").Bind(minZ => {
                        main.startSizeZ = BindSize(main.startSizeZ, (float)minZ, (float)container.GetScalarProperty("systemStartSizeMaxZ").Current.Value.Value);});
                }
                
                // Returning here keeps the uniform branch below from running in 3D mode.
                return;
            }

            // Per-axis properties are disposed before the uniform ones are defined.
            Unhook3D();
            
            if (main.startSize.mode == ParticleSystemCurveMode.TwoConstants)
            {
                startSizeMin = container.DefineScalarProperty("systemStartSizeMin", main.startSize.constantMin, PropertyDefs.Objects_ParticleSystemStartSizeMin_Meta);
            }
            startSizeMax = container.DefineScalarProperty("systemStartSizeMax", main.startSize.constantMax, PropertyDefs.Objects_ParticleSystemStartSizeMax_Meta);

            if (main.startSize.mode == ParticleSystemCurveMode.TwoConstants)
            {
                startSizeMinBnd = container.GetScalarProperty("systemStartSizeMin").Bind((min) => {
                    main.startSize = BindSize(main.startSize, (float)min, (float)container.GetScalarProperty("systemStartSizeMax").Current.Value.Value);});
            }
            startSizeMaxBnd = container.GetScalarProperty("systemStartSizeMax").Bind((max) => {
                // This reads "systemStartSizeMin" only in TwoConstants mode, where it is defined.
                // BindSize ignores min in Constant mode.
                main.startSize = BindSize(main.startSize, main.startSize.mode == ParticleSystemCurveMode.TwoConstants ? (float)container.GetScalarProperty("systemStartSizeMin").Current.Value.Value : (float)max, (float)max);});
        });
        
        Reg(bind3d);
        
        Reg(container.DefineScalarProperty("systemMaxParticles", main.maxParticles, PropertyDefs.Objects_ParticleSystemMaxParticles_Meta));

        // The cast to int truncates, so 10.9 becomes 10 max particles.
        var bindMax = container.GetScalarProperty("systemMaxParticles").Bind((s) => main.maxParticles = (int)s);
        Reg(bindMax);

        var emiDisp = container.DefineScalarProperty("emissionRate", emi.rateOverTime.constant, PropertyDefs.Objects_ParticleSystemEmissionRate_Meta);
        Reg(emiDisp);

        // The rate is clamped with bounds 0 and the max particle count read when the rate changes.
        // For example, with maxParticles 1000, a value of 1500 gives 1000 and a value of -5 gives
        // 0. A later change to systemMaxParticles does not re-clamp the stored rate.
        var emiBind = container.GetScalarProperty("emissionRate").Bind((s) => emi.rateOverTime = ((float)s).Clamp(0, main.maxParticles));
        Reg(emiBind);
        
        #region Mesh
        // A geometry link is defined only for a Mesh-shaped emitter that already has a mesh
        // assigned.
        if (system.shape.shapeType == ParticleSystemShapeType.Mesh)
        {
            if (system.shape.mesh != null)
            {
                PropertyId meshProp = null;

                // The mesh's id is looked up among the accessor's id components; the first match
                // is taken, or null if there is none.
                var fp2 = idProvider.IdComponents.GetByObject(system.shape.mesh).FirstOrDefault();
                // Push runs only when a root id exists; otherwise the link is empty.
                if (t != null) meshProp = t.Push(fp2);
                
                if (string.IsNullOrEmpty(fp2) || t == null) meshProp = PropertyId.Empty;
                
                if (meshProp != null)
                {
                    var linkProp = container.DefineLinkProperty(PropertyDefs.Objects_Geometry, meshProp, PropertyDefs.Objects_Geometry_Meta);
                    Reg(linkProp);

                    // Each change to the geometry link goes through UpdateGeometrySource, which
                    // replaces the mesh loader.
                    var linkBind = container.GetLinkProperty(PropertyDefs.Objects_Geometry).Bind((PropertyId pId) => UpdateGeometrySource(pId));
                    Reg(linkBind);
                }
            }
        }
        #endregion
        
        #endregion

        #endregion

        // Marks the container as a part of type particles at its absolute id.
        Reg(container.AddContext(new HoloPartPropertyContainerContext(container.AbsoluteId, "particles")));
    }
    
    #endregion

    /// <summary>
    /// Disposes the previous material loader before creating one for the new link, so that only the
    /// latest link delivers materials. Progress reports are ignored.
    /// </summary>
    public void UpdateMaterialSource(PropertyId propId)
    {
        linkStateManager?.Dispose();
        linkStateManager = new(propId, container, false,
            delegate(Material s) { SetMaterial(s); },
            delegate(IProgressStatusView _) { });

    }
    private void SetMaterial(Material s)
    {
        // A null material is replaced by a new material using the internal unlit particle shader,
        // so the renderer always receives a material.
        if (s == null) s = new Material(Shader.Find("Velletra/Internal/Particles/Unlit"));
        GetComponent<Renderer>().sharedMaterial = s;
    }

    /// <summary>
    /// Disposes the previous mesh loader before creating one for the new link. Progress reports are
    /// ignored.
    /// </summary>
    private void UpdateGeometrySource(PropertyId pId)
    {
        linkGeometryManager?.Dispose();
        linkGeometryManager = new(pId, container, false,
            new((mesh) =>
            {
                // The loaded mesh is applied only while this component and its particle system
                // still exist.
                if (this.NullOrDestroyed()) return;
                
                var particleSystem = GetComponent<ParticleSystem>();
                   
                if (particleSystem.NullOrDestroyed()) return;
                   
                var shape = particleSystem.shape;
                shape.mesh = mesh;
            }),
            new(_ => { })
        );
    }

    /// <summary>
    /// Rebuilds a curve in its own mode. Constant mode keeps only max, so min 1 and max 3 give
    /// constant 3. TwoConstants mode gives the range 1 to 3. Any other mode returns the curve
    /// unchanged.
    /// </summary>
    private ParticleSystem.MinMaxCurve BindSize(ParticleSystem.MinMaxCurve curve, float min, float max)
    {
        if (curve.mode == ParticleSystemCurveMode.Constant)
        {
            return new ParticleSystem.MinMaxCurve(max) { mode = ParticleSystemCurveMode.Constant };
        }
        if (curve.mode == ParticleSystemCurveMode.TwoConstants)
        {
            return new ParticleSystem.MinMaxCurve(min, max) { mode = ParticleSystemCurveMode.TwoConstants };
        }
        return curve;
    }
    

    #region Unhook

    /// <summary>
    /// Disposes the uniform start-size definitions and their bindings, then clears the fields. Max
    /// and min are checked separately because min exists only in TwoConstants mode. Nothing happens
    /// when neither is defined.
    /// </summary>
    private void Unhook2D()
    {
        if (startSizeMax is not null)
        {
            startSizeMax.Dispose();
            startSizeMax = null;
            
            startSizeMaxBnd.Dispose();
            startSizeMaxBnd = null;
        }

        if (startSizeMin is not null)
        {
            startSizeMin.Dispose();
            startSizeMin = null;
            
            startSizeMinBnd.Dispose();
            startSizeMinBnd = null;
        }
    }

    /// <summary>
    /// The per-axis handles are assigned together, so a non-null X handle also stands for the
    /// matching Y and Z handles.
    /// </summary>
    private void Unhook3D()
    {
        if (startSizeMinX is not null)
        {
            startSizeMinX.Dispose();
            startSizeMinX = null;
            
            startSizeMinBndX.Dispose();
            startSizeMinBndX = null;
            
            startSizeMinY.Dispose();
            startSizeMinY = null;
            
            startSizeMinBndY.Dispose();
            startSizeMinBndY = null;
            
            startSizeMinZ.Dispose();
            startSizeMinZ = null;
            
            startSizeMinBndZ.Dispose();
            startSizeMinBndZ = null;
        }

        if (startSizeMaxX is not null)
        {
            startSizeMaxX.Dispose();
            startSizeMaxX = null;
            
            startSizeMaxBndX.Dispose();
            startSizeMaxBndX = null;
            
            startSizeMaxY.Dispose();
            startSizeMaxY = null;
            
            startSizeMaxBndY.Dispose();
            startSizeMaxBndY = null;
            
            startSizeMaxZ.Dispose();
            startSizeMaxZ = null;
            
            startSizeMaxBndZ.Dispose();
            startSizeMaxBndZ = null;
        }
    }

    #endregion

    #region Handles

    /// <summary>
    /// Handles for the start-size property definitions and their bindings; each field is null while
    /// its property is not defined.
    /// </summary>
    private IDisposable startSizeMin;
    private IDisposable startSizeMax;

    private IHook startSizeMinBnd;
    private IHook startSizeMaxBnd;

    private IDisposable startSizeMinX;
    private IDisposable startSizeMaxX;

    private IHook startSizeMinBndX;
    private IHook startSizeMaxBndX;

    private IDisposable startSizeMinY;
    private IDisposable startSizeMaxY;
        
    private IHook startSizeMinBndY;
    private IHook startSizeMaxBndY;

    private IDisposable startSizeMinZ;
    private IDisposable startSizeMaxZ;

    private IHook startSizeMinBndZ;
    private IHook startSizeMaxBndZ;

    #endregion

    #region Destructor
    
    /// <summary>
    /// Releases both link loaders and whichever start-size set is currently defined, and clears the
    /// fields so that a later Unhook finds nothing left to dispose.
    /// </summary>
    public override void Shutdown()
    {
        base.Shutdown();
        
        linkStateManager?.Dispose();
        linkStateManager= null;
        
        linkGeometryManager?.Dispose();
        linkGeometryManager = null;

        Unhook2D();
        Unhook3D();
    }
    
    #endregion

    #region AssetManagers

    /// <summary>
    /// Assigned in Setup and used by the link loaders and the size bindings.
    /// </summary>
    private PropertySetManager container;
    private LinkTargetAssetManager<Material> linkStateManager;
    private LinkTargetAssetManager<Mesh> linkGeometryManager;
    
    #endregion
}
