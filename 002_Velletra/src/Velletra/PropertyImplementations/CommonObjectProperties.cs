/*
 * Publishes a scene object's name, visibility, bounds, grab behavior, transform and optional
 * metadata as properties on a PropertySetManager. Each writable property is bound so that changes
 * flow back to the GameObject. Setup must run first: it finds the root object properties, ensures
 * a bounding box updater exists, and gathers the updaters up the hierarchy. Move and SetVis use
 * these to apply changes and trigger collider recalculation. Shutdown disposes the live transform
 * sub-properties that Setup registered.
 */
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.EngineConnector;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.Objects;
using Velletra.Holo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using TransformProp = Velletra.Comm.Prop.TransformProp;

namespace Velletra.PropertyImplementations
{
    public class CommonObjectProperties : HoloScriptableObjectProperties
    {
        /// <summary>
        /// Live value of the "vis" property; it stays null until Setup assigns it.
        /// </summary>
        public IReadonlySetting<Maybe<bool>> Vis;

        PropertySetManager ourPropertyContainer;
        IDisposable subProps;
        /// <summary>
        /// When true, "vis" starts as true whatever activeSelf is.
        /// </summary>
        public bool isImportTransform = false;
        RootObjectProperties rootObjectProps;
        ObjectBoundingBoxDataUpdater boundingBoxDataUpdaterCache = null;
        List<ObjectBoundingBoxDataUpdater> allHierarchyBoundingBoxUpdaters = null;

        public override void Setup(PropertySetManager container)
        {
            base.Setup(container);
            
            rootObjectProps = GetComponent<RootObjectProperties>();
            // The root properties may be on this object or on a parent; they can still be null,
            // which later code tolerates with null-conditional access.
            if (rootObjectProps == null)
            {
                rootObjectProps = Velletra.EngineConnector.HelperFunctions.GetComponentInAllParents<RootObjectProperties>(gameObject);
            }

            boundingBoxDataUpdaterCache = gameObject.GetComponent<ObjectBoundingBoxDataUpdater>();

            if(boundingBoxDataUpdaterCache == null)
            {
                boundingBoxDataUpdaterCache = gameObject.AddComponent<ObjectBoundingBoxDataUpdater>();
            }

            //Get all parent bounding box updaters
            allHierarchyBoundingBoxUpdaters = gameObject.GetComponentsInAllParents<ObjectBoundingBoxDataUpdater>().ToList();

            ourPropertyContainer = container;

            Reg(container.DefineStringProperty("name", gameObject.name, PropertyDefs.Objects_Name_Meta));

            Reg(container.GetStringProperty("name").Bind(s =>
            {
                gameObject.name = s;
            }));

            // The starting visibility comes from the object's active state unless this is an
            // import transform.
            Reg(container.DefineBooleanProperty("vis", (isImportTransform||gameObject.activeSelf), PropertyDefs.Objects_Visibility_Meta));
            Vis = container.GetBooleanProperty("vis").Current;

            Reg(container.GetBooleanProperty("vis").Bind(SetVis));

            if (boundingBoxDataUpdaterCache != null)
            {
                // Bounds are recomputed from the updater's live local bounds, converted to an AABB
                // and then to JSON on each change.
                var boundsProp = container.DefineJsonPropertyDynamic("bounds",
                    boundingBoxDataUpdaterCache.LiveLocalBoundsSetting.Translating(b => JsonObjectHelpers.BoundsToJsonObject(TypeConverters.ToAABB(b))),
                    PropertyDefs.Object_BoundsShape_Meta);
                Reg(boundsProp);
            }

            var grabbableObject = GetComponent<GrabbableObject>();

            // This requires a GrabbableObject on the same object. The enum is published by name,
            // and BindEnum parses it back before calling SetGrabBehavior.
            var grabBehaviorStr = grabbableObject.GrabBehavior.ToString();
            Reg(container.DefineStringProperty("grabBehavior", grabBehaviorStr, PropertyDefs.Objects_GrabBehavior_Meta));

            Reg(container.GetStringProperty("grabBehavior").BindEnum<GrabbableData.MovementTypeEnum>(s =>
            {
                SetGrabBehavior(s);
            }));

            var curTransform = new TransformProp.TransformComplete()
            {
                startData = transform.ToSrt()
            };

            Reg(container.DefineTransformProperty("transform", curTransform, PropertyDefs.Objects_Transform_Meta,
                new GeneratorContextOptionals
                {
                    TransformSrc = new TransformSrcImpl(transform)
                }));

            Reg(container.GetTransformProperty("transform").Bind(Move));


            // When the root's non-uniform scale policy changes, the current transform is reapplied
            // so that Move enforces the new policy. The chain yields null when there is no root or
            // no policy.
            Reg(rootObjectProps?.CanNonUniformScalePolicyHandle?.LiveValue?.Bind(() =>
            {
                Move(container.GetTransformProperty("transform").Current.Value.Value);
            }));


            // The handle is kept so that Shutdown can dispose these sub-properties.
            subProps = container.GetTransformProperty("transform").RegisterLiveTransformSubProperties(transform);

            var meta = GetComponent<MetaDataComponent>();
            // Metadata is defined only when there is at least one entry.
            if (meta != null && meta.MetaData != null && meta.MetaData.Count > 0)
            {
                Reg(container.DefineJsonProperty("metadata", JsonObjectHelpers.MetadataToJsonObject(meta.MetaData.Select(m => Tuple.Create(m.Key, m.Value)).ToList()),
                    PropertyDefs.Objects_Metadata_Meta));
            }
        }

        public override void Shutdown()
        {
            base.Shutdown();

            // Null-conditional, because Setup may never have assigned subProps.
            subProps?.Dispose();
        }

        void SetGrabBehavior(GrabbableData.MovementTypeEnum moveType)
        {
            GetComponent<GrabbableObject>().GrabBehavior = moveType;
        }

        void Move(TransformComplete trans)
        {
            var transformPropDiags = ourPropertyContainer.GetTransformProperty("transform") as ITransformPropertyDiagnostics;
            // If the generator reads from the source, the Unity transform is what the property
            // reports through TransformSrcImpl, so Move writes nothing back.
            if (transformPropDiags != null && transformPropDiags.LiveGenerator.Value is TransformSetGeneratorUseSource)
            {
               
                return;
            }

            if (trans != null)
            {
                UnityTransformResolver.ResolveIntoUnityTransform(trans,
                    gameObject.transform);
            }

            // The uniform-scale rule applies when there are no diagnostics or the live generator
            // is set.
            if (transformPropDiags == null || transformPropDiags.LiveGenerator.Value != null)
            {
                if (!(rootObjectProps?.CanNonUniformScalePolicyHandle?.LiveValue?.Value ?? true))
                {
                    // A missing policy counts as allowing non-uniform scale. When the policy
                    // disallows it, x is copied to all three axes, so a scale of (2,3,4) becomes
                    // (2,2,2).
                    transform.localScale = new Vector3(transform.localScale.x, transform.localScale.x, transform.localScale.x);
                }
            }

            //Need to recalculate this updater and upstream updater
            allHierarchyBoundingBoxUpdaters?.ForEach(bbdu => bbdu.TriggerColliderRecalculations());
        }
        /// <summary>
        /// Toggles the object's active state and recalculates only this object's bounding box
        /// updater, not its parents.
        /// </summary>
        void SetVis(bool vis)
        {
            gameObject.SetActive(vis);
                       
            boundingBoxDataUpdaterCache?.TriggerColliderRecalculations();
        }

        /// <summary>
        /// Gives the transform generator a fresh scale-rotation-translation snapshot of the Unity
        /// transform on each read of SourceDataTransform.
        /// </summary>
        class TransformSrcImpl : ITransformSource
        {
            Transform t;

            public TransformSrcImpl(Transform t)
            {
                this.t = t;
            }

            public TransformComplete SourceDataTransform => new TransformComplete()
            {
                startData = t.ToSrt()
            };
        }
    }
}
