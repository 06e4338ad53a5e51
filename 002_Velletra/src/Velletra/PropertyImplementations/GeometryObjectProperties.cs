/*
 * Keeps one mesh part's renderer, colliders and helper components in step with its property set.
 * Setup defines each property with a starting value read from the GameObject, then binds a handler
 * that applies later changes back to components. Geometry and material links are resolved by
 * LinkTargetAssetManager instances that this class owns and replaces on each change. The materials
 * it receives are also cached per slot, so a stream surface can take over the renderer and the
 * materials can be restored when it is turned off. The part registers its own "meshpart" context,
 * which HoloPartProperties checks for so it does not add a second context.
 */
using System.Linq;
using System.Collections.Generic;
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.ProcessSys;
using Velletra.Base.Settings;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Objects;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.EngineConnector.DataFlags;
using Velletra.Holo;
using UnityEngine;
using UnityEngine.Rendering;
using JournalInterop = Velletra.Comm.Prop.JournalInterop;

namespace Velletra.PropertyImplementations
{
    public class GeometryObjectProperties : APropertyBoundComponent, IContextDefiningPropertyBoundComponent
    {
        /// <summary>
        /// One asset manager per material slot, indexed by slot number; UpdateMaterialSource pads
        /// it with nulls so any slot index can be written.
        /// </summary>
        private List<LinkTargetAssetManager<Material>> linkMaterialsManagers = new List<LinkTargetAssetManager<Material>>();
        /// <summary>
        /// Last material delivered for each slot, kept even while a stream display holds the
        /// renderer, so SetStreamSurf can put these back when the stream surface is removed.
        /// </summary>
        private Dictionary<int, Material> theOneTrueMaterials = new Dictionary<int, Material>();

        /// <summary>
        /// Owns the blend-shape properties and bindings of the current mesh; replaced whenever the
        /// geometry link resolves to a new mesh.
        /// </summary>
        private MultiDisposalHelper meshShapesDisp;
        
        private PropertySetManager container;
        private LinkTargetAssetManager<Mesh> linkGeometryManager;

        /// <summary>
        /// Each Define call takes its initial value from the component state already on the
        /// GameObject, so an unchanged property matches what is loaded; each Bind then routes later
        /// changes to a setter below.
        /// </summary>
        public override void Setup(PropertySetManager container)
        {
            var holoComponent = gameObject.GetComponentInAllParents<HoloComponentAccessor>();
            this.container = container;
            
            Reg(container.DefineStringProperty("type", "part", JournalInterop.PropertyDefs.PropertyContext_Type_Meta));
            Reg(container.DefineStringProperty("parttype", "meshpart", JournalInterop.PropertyDefs.PropertyContext_PartType_Meta));

            //stream surface
            Reg(container.DefineBooleanProperty("streamSurface", GetComponent<StreamDisplayComponent>() != null, JournalInterop.PropertyDefs.Objects_StreamSurface_Meta));
            Reg(container.GetBooleanProperty("streamSurface").Bind(SetStreamSurf));
            
            //visible in AR
            Reg(container.DefineBooleanProperty("visibleInAR", GetComponent<LayerOverride>() != null, JournalInterop.PropertyDefs.Objects_VisibleInAR_Meta));
            Reg(container.GetBooleanProperty("visibleInAR").Bind(SetVisibleInAr));

            //Receive raycasts
            Reg(container.DefineBooleanProperty("raycast", GetComponent<PointingIgnoreFlag>() == null, 
                JournalInterop.PropertyDefs.Objects_ReceiveRaycasts_Meta));
            Reg(container.GetBooleanProperty("raycast").Bind(SetReceiveRaycasts));
            
            //render into reflection probes
            Reg(container.Parent.GetBooleanProperty("reflectionVisible").Bind(SetReflectionVisibility));

            //cast shadows
            Reg(container.DefineBooleanProperty("shadowCaster", gameObject.GetComponent<Renderer>().shadowCastingMode == ShadowCastingMode.On, JournalInterop.PropertyDefs.Objects_CastShadows_Meta));
            Reg(container.GetBooleanProperty("shadowCaster").Bind(SetCastShadows));
            
            // Solid and teleport surface properties exist only on parts without a
            // SkinnedMeshRenderer.
            if (gameObject.GetComponent<SkinnedMeshRenderer>() == null)
            {
                // The three bindings are captured here so each property's handler can read the
                // current values of the other two and always pass the full set to
                // UpdateSolidSurfaceState.
                var solidBinding = container.GetBooleanProperty("solidSurface");
                var teleBinding = container.GetBooleanProperty("teleportSurface");
                var scaleBinding = container.GetScalarProperty("teleportSurfaceScale");
                var solObj = GetComponent<SolidSurface>();
                Reg(container.DefineBooleanProperty("solidSurface", solObj != null, JournalInterop.PropertyDefs.Objects_SolidSurface_Meta));
                Reg(container.GetBooleanProperty("solidSurface").Bind(solid => UpdateSolidSurfaceState(solid, teleBinding.Current.Value.Value, scaleBinding.Current.Value.Value)));
                
                Reg(container.DefineBooleanProperty("teleportSurface", solObj?.OverrideIsTeleportable ?? false, JournalInterop.PropertyDefs.Objects_TeleportSurface_Meta));
                Reg(container.GetBooleanProperty("teleportSurface").Bind(tele => UpdateSolidSurfaceState(solidBinding.Current.Value.Value, tele, scaleBinding.Current.Value.Value)));

                Reg(container.DefineScalarProperty("teleportSurfaceScale", 1.0, JournalInterop.PropertyDefs.Objects_TeleportSurfaceScale_Meta));
                Reg(container.GetScalarProperty("teleportSurfaceScale").Bind(teleScl => UpdateSolidSurfaceState(solidBinding.Current.Value.Value, teleBinding.Current.Value.Value, teleScl)));
            }
            
            //Mesh part stuff
            var part = Singletons.SessionObjectTracker().FindIdWithGameObject(gameObject).ToRootId();
            var meshFilter = GetComponent<MeshFilter>();
            var skinnedRenderer = GetComponent<SkinnedMeshRenderer>();
            PropertyId meshId = null;
            // A MeshFilter takes precedence over a SkinnedMeshRenderer. If neither exists, meshId
            // stays null and no geometry property is defined.
            if (meshFilter != null)
            {
                var meshKey = holoComponent.IdComponents.GetByObject(meshFilter.sharedMesh).FirstOrDefault();
                meshId = part.Push(meshKey);

                // With no id registered for the mesh, the link starts as PropertyId.Empty instead
                // of an id pushed with an empty key.
                if (string.IsNullOrEmpty(meshKey))
                    meshId = PropertyId.Empty;
            }
            else if (skinnedRenderer != null)
            {
                var meshKey = holoComponent.IdComponents.GetByObject(skinnedRenderer.sharedMesh).FirstOrDefault();
                meshId = part.Push(meshKey);

                if (string.IsNullOrEmpty(meshKey))
                    meshId = PropertyId.Empty;
            }

            if (meshId != null)
            {
                Reg(container.DefineLinkProperty(JournalInterop.PropertyDefs.Objects_Geometry, meshId, JournalInterop.PropertyDefs.Objects_Geometry_Meta));
                Reg(container.GetLinkProperty(JournalInterop.PropertyDefs.Objects_Geometry).Bind(pId => UpdateGeometrySource(pId)));
            }
            
            var renderer = GetComponent<Renderer>();
            // One link property per material slot, so a renderer with three shared materials gets
            // material links for indices 0, 1 and 2.
            for (int i = 0; i < renderer.sharedMaterials.Length; i++)
            {
                var mat = renderer.sharedMaterials[i];
                
                var matKey = holoComponent.IdComponents.GetByObject(mat).FirstOrDefault();
                var matFullId = PropertyId.Empty;

                if (!string.IsNullOrEmpty(matKey))
                {
                    matFullId = part.Push(matKey);
                }

                Reg(container.DefineLinkProperty(JournalInterop.PropertyDefs.Objects_Material(i), matFullId, 
                    JournalInterop.PropertyDefs.Objects_Material_Meta(i)));
                var materialProp = container.GetLinkProperty(JournalInterop.PropertyDefs.Objects_Material(i));
                
                // When the content policy is not granted, an assignment named "policy" at the
                // highest int priority holds the link at the material's original id. When it is
                // granted, that assignment is cleared and lower-priority assignments apply again.
                var ContentAuthoringPolicy = RoleAndPermissionHelpers.EvaluateContentPolicy("space:viewProperties:material", 
                    container.AbsoluteId);
                Reg(ContentAuthoringPolicy.LiveValue.Bind(ccm =>
                {
                    if (ccm)
                    {
                        materialProp.ClearValue("policy");
                    }
                    else
                    {
                        materialProp.UpdateValue("policy", int.MaxValue, new LinkGeneratorConst(matFullId));
                    }
                }));
                Reg(ContentAuthoringPolicy);
                
                // The for-loop variable is shared by every iteration, so the lambda captures this
                // per-iteration copy; capturing i would give each handler the final count.
                var index = i;
                Reg(materialProp.Bind(pId => UpdateMaterialSource(pId, index)));   
            }
            
            //focus
            var focusCurrVal = container.GetTransformProperty("focusPoint");
            // A focus value with null startData, which UpdateFocusSource treats as no focus point
            // and answers by removing the FocusLocusComponent.
            TransformComplete txf = new TransformComplete{ startData = null};
            Reg(container.DefineTransformProperty("focusPoint", txf, JournalInterop.PropertyDefs.Objects_FocusPoint_Meta));
            Reg(container.GetTransformProperty("focusPoint").Bind(fp => UpdateFocusSource(fp)));

            var flcComponent = GetComponent<FocusLocusComponent>();
            // An existing FocusLocusComponent seeds the focus point as a look-at from its camera
            // position toward its focus position with Y as up. Otherwise the content-assigned
            // value is the default generator.
            if (flcComponent != null && flcComponent.Data.Value != null)
            {
                container.GetTransformProperty("focusPoint").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, 
                    new TransformSetGeneratorLookat(
                        new VectorGeneratorConst(flcComponent.Data.Value.RelativeCameraPos.XYZ1),
                        new VectorGeneratorConst(flcComponent.Data.Value.RelativeFocusPosition.XYZ1),  
                        new VectorGeneratorConst(Float3.YAxis.XYZ0)));
            }
            else
            {
                container.GetTransformProperty("focusPoint").UpdateValue(WellKnownAssignmentIds.ContentAssigned, WellKnownAssignmentIds.ContentAssignedPriority, 
                    new TransformSetGeneratorUseDefault());
            }
            
            Reg(container.AddContext(new HoloPartPropertyContainerContext(container.AbsoluteId, "meshpart")));
        }

        /// <summary>
        /// Maps the property onto the renderer. True gives ShadowCastingMode.On and false gives
        /// Off.
        /// </summary>
        private void SetCastShadows(bool obj)
        {
            gameObject.GetComponent<Renderer>().shadowCastingMode = obj ? ShadowCastingMode.On : ShadowCastingMode.Off;
        }

        /// <summary>
        /// Adds or removes PointingIgnoreFlag only when its presence disagrees with the requested
        /// state, so repeating the same value does nothing.
        /// </summary>
        public void SetReceiveRaycasts(bool recieveRaycasts)
        {
            if (recieveRaycasts && GetComponent<PointingIgnoreFlag>() != null)
            {
                Destroy(GetComponent<PointingIgnoreFlag>());
            }
            else if (!recieveRaycasts && GetComponent<PointingIgnoreFlag>() == null)
            {
                gameObject.AddComponent<PointingIgnoreFlag>();
            }
        }

        /// <summary>
        /// Called from each material slot's binding. For example, a first call with index 2 on an
        /// empty list adds three nulls, then disposes nothing and stores a new manager at slot 2.
        /// </summary>
        public void UpdateMaterialSource(PropertyId propId, int index)
        {
            while (linkMaterialsManagers.Count <= index)
            {
                linkMaterialsManagers.Add(null);
            }
            linkMaterialsManagers[index]?.Dispose();
            linkMaterialsManagers[index] = new LinkTargetAssetManager<Material>(propId,
                container, false,
                m => { SetMaterial(m, index); }, _ => { });
        }
        
        /// <summary>
        /// Each geometry link change disposes the previous manager before creating one for the new
        /// id, so only the latest link can deliver a mesh.
        /// </summary>
        private void UpdateGeometrySource(PropertyId pId)
        {
            linkGeometryManager?.Dispose();
            linkGeometryManager = new LinkTargetAssetManager<Mesh>(pId, 
                container, false, 
                msh =>
                {
                    // The asset can arrive after this component has been destroyed, so the
                    // callback returns without touching components.
                    if (HelperFunctions.NullOrDestroyed(this))
                    {
                        return;
                    }
                    
                    var meshFilter = GetComponent<MeshFilter>();
                    var smr = GetComponent<SkinnedMeshRenderer>();
                    if (meshFilter != null)
                    {
                        // The same mesh goes to whichever of MeshFilter or SkinnedMeshRenderer is
                        // present, and to a MeshCollider if there is one.
                        meshFilter.sharedMesh = msh;
                    }
                    else if (smr != null)
                    {
                        smr.sharedMesh = msh;
                    }
                    
                    var meshCollider = GetComponent<MeshCollider>();
                    if (meshCollider != null)
                    {
                        meshCollider.sharedMesh = msh;
                    }

                    // Blend-shape properties belong to the previous mesh, so they are disposed and
                    // rebuilt for the new one. A null mesh or a non-skinned part leaves the helper
                    // empty.
                    meshShapesDisp?.Dispose();
                    meshShapesDisp = new MultiDisposalHelper();
                    if (smr != null && msh != null)
                    {
                        for (int i = 0; i < msh.blendShapeCount; i++)
                        {
                            // Copy of the loop index for the closure below. Each blend-shape
                            // property is named by its shape name and starts at the renderer's
                            // current weight.
                            int bsiclosed = i;
                            var shapeName = msh.GetBlendShapeName(i);
                            meshShapesDisp.Also(container.DefineScalarProperty(JournalInterop.PropertyDefs.Objects_BlendShape(shapeName), smr.GetBlendShapeWeight(i), JournalInterop.PropertyDefs.Objects_BlendShape_Meta(shapeName)));
                            meshShapesDisp.Also(container.GetScalarProperty(JournalInterop.PropertyDefs.Objects_BlendShape(shapeName)).Bind(shapewgt =>
                            {
                                if (!smr.NullOrDestroyed())
                                {
                                    smr.SetBlendShapeWeight(bsiclosed, (float)shapewgt);
                                }
                            }));
                        }
                    }
                }, _ => { });
        }

        /// <summary>
        /// Records the material for its slot, then writes it into the renderer unless a stream
        /// display with a stream material currently owns it.
        /// </summary>
        private void SetMaterial(Material mat, int index)
        {
            if (HelperFunctions.NullOrDestroyed(this))
            {
                return;
            }
            
            if (mat == null)
            {
                // A missing or empty material falls back to a fresh "Velletra/Lit" material so the
                // slot never renders with null.
                mat = new Material(Shader.Find("Velletra/Lit"));
            }

            theOneTrueMaterials[index] = mat;
            
            // Reading sharedMaterials returns an array, so the slot is changed in that array and
            // the whole array is assigned back to the renderer.
            if (GetComponent<StreamDisplayComponent>() == null || GetComponent<StreamDisplayComponent>()?.streamMaterial == null)
            {
                var mats = GetComponent<Renderer>().sharedMaterials;
                mats[index] = mat;
                GetComponent<Renderer>().sharedMaterials = mats;
            }
        }
        
        /// Post load features ///
        
        private void SetStreamSurf(bool hasStreamSurf)
        {
            //Assert correct component status
            if (hasStreamSurf)
            {
                if (gameObject.GetComponent<StreamDisplayComponent>() == null)
                {
                    var sd = gameObject.AddComponent<StreamDisplayComponent>();
                    sd.ContentPostLoadSetup();
                }

                if (gameObject.GetComponent<StreamSurfaceProperties>() == null)
                {
                    // The added StreamSurfaceProperties is set up on this same property container,
                    // so its properties join this part's set.
                    gameObject.AddComponent<StreamSurfaceProperties>().Setup(container);
                }
            }
            else
            {
                if (gameObject.GetComponent<StreamDisplayComponent>() != null)
                {
                    gameObject.GetComponent<StreamDisplayComponent>().Shutdown();
                    Destroy(gameObject.GetComponent<StreamDisplayComponent>());
                }

                if (gameObject.GetComponent<StreamSurfaceProperties>() != null)
                {
                    gameObject.GetComponent<StreamSurfaceProperties>().Shutdown();
                    Destroy(gameObject.GetComponent<StreamSurfaceProperties>());
                    
                    // Once the stream surface is gone, every slot recorded in theOneTrueMaterials
                    // is written back so the renderer shows the linked materials again.
                    var mats = GetComponent<Renderer>().sharedMaterials;
                    foreach (var mat in theOneTrueMaterials)
                    {
                        mats[mat.Key] = mat.Value;
                    }
                    GetComponent<Renderer>().sharedMaterials = mats;
                }
            }
        }

        /// <summary>
        /// A missing value or null startData removes the FocusLocusComponent. Any other value
        /// creates it if needed and stores the camera and focus positions in its data.
        /// </summary>
        private void UpdateFocusSource(TransformComplete focusPoint)
        {
            if (focusPoint?.startData == null)
            {
                var fl = gameObject.GetComponent<FocusLocusComponent>();
                if (fl != null)
                {
                    Destroy(fl);
                }
            }
            else
            {
                var fl = gameObject.GetComponent<FocusLocusComponent>();
                if(fl == null)
                {
                    fl = gameObject.AddComponent<FocusLocusComponent>();
                }

                Float3 relCamPos;
                Float3 relFocusPos;
                // Look-at data gives both positions directly. Any other transform kind is resolved
                // into a matrix: its position is the camera and one forward step from there is the
                // focus point.
                if (focusPoint.startData is TransformDataLookAt lookatData)
                {
                    relCamPos = lookatData.eye;
                    relFocusPos = lookatData.lookAt;
                }
                else
                {
                    if (focusPoint.startData == null)
                    {
                        focusPoint.startData = new TransformDataSRT();
                    }

                    Matrix4x4 fpResolved = UnityTransformResolver.ResolveIntoUnityMatrix(focusPoint, Matrix4x4.identity);
                    relCamPos = fpResolved.GetPosition().ToFloat3();
                    relFocusPos = (fpResolved.GetPosition() + fpResolved.GetForward()).ToFloat3();
                }
                fl.Data.Value = new FocusLocusData
                {
                    RelativeCameraPos = relCamPos,
                    RelativeFocusPosition = relFocusPos
                };
            }
        }

        /// <summary>
        /// The SolidSurface data is replaced as a whole on every call, so changing only the scale,
        /// for example to 2.0, writes SurfaceScale 2f together with the current teleport flag. When
        /// solid is false the teleport values are kept only in the properties.
        /// </summary>
        private void UpdateSolidSurfaceState(bool solid, bool hasTeleport, double teleportScale)
        {
            if (solid)
            {
                if (gameObject.GetComponent<SolidSurface>() == null)
                {
                    var sd = gameObject.AddComponent<SolidSurface>();
                    sd.ContentPostLoadSetup();
                }
                
                gameObject.GetComponent<SolidSurface>().Data.Value = new SolidSurfaceData
                {
                    TeleportingAllowed = hasTeleport,
                    SurfaceScale = (float)teleportScale
                };
            }
            else if(!solid && gameObject.GetComponent<SolidSurface>() != null)
            {
                gameObject.GetComponent<SolidSurface>().Shutdown();
                Destroy(gameObject.GetComponent<SolidSurface>());
            }
        }
        
        /// <summary>
        /// Requires a LayerOverride on the GameObject; the call goes straight to it.
        /// </summary>
        public void SetVisibleInAr(bool v)
        {
            gameObject.GetComponent<LayerOverride>().ARVisibilityChange(v);
        }

        public void SetReflectionVisibility(bool v)
        {
            gameObject.GetComponent<LayerOverride>().ReflectionProbeVisible(v);
            // Reflection probes are re-rendered after the visibility change so they pick it up.
            Singletons.EnvironmentController().QueueUpdateReflectionProbes();
        }

        /// <summary>
        /// Disposes the blend-shape bindings first, then runs the base shutdown, then disposes
        /// every material and geometry asset manager.
        /// </summary>
        public override void Shutdown()
        {
            meshShapesDisp?.Dispose();
            meshShapesDisp = null;
            
            base.Shutdown();
            linkMaterialsManagers.ForEach(m=>m?.Dispose());
            linkMaterialsManagers.Clear();
            linkGeometryManager?.Dispose();
        }
    }
}
