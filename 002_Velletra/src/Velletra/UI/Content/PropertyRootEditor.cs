/*
 * Shows one property as an editor line and writes the user's edits back to it. Setup fills the
 * base class's bools and strings tables with live flags for visibility, errors, name, overrides,
 * advanced status and section breaks. It then passes a generator editing model to the base Setup,
 * with AlertChange as the change callback. AlertChange builds a typed property-update operation
 * from that model and posts it through a live op, either as transient or as complete. The live op
 * is reused across transient posts and dropped after a complete one, and OnDestroy cancels it if
 * it is still pending. SetToUseDefault removes this property's live journal entries, and
 * DoChangeGeneratorTo switches generator type, seeded with the current value.
 */
using Velletra.Base.Core;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Comm.LocalTypes;
using Velletra.Comm.LiveJournal;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JournalInterop;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.EngineConnector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Velletra.UI.Content
{
    public class PropertyRootEditor : PropertyEditorLine
    {
        /// <summary>
        /// Null until Setup runs, which CopyAbsolutePropertyId checks before using it.
        /// </summary>
        IProperty prop;

        /// <summary>
        /// The container's absolute id. AlertChange pushes prop.Identifier onto it to address this
        /// property in each update operation.
        /// </summary>
        PropertyId obId;
        PropertiesMenu propsMenu;

        public PropertyId containerAbsoluteId;

        /// <summary>
        /// Pending live operation shared by successive AlertChange calls; null when nothing is
        /// pending.
        /// </summary>
        protected LiveOpHandler<OpPropertyUpdateLive> liveOp;

        protected override IProperty ContextualProperty => prop;

        public void Setup(IProperty prop, PropertiesMenu propsMenu, NotifyListPrevValueSetting<IProperty> prevValue)
        {
            this.prop = prop;
            obId = prop.Container.AbsoluteId;
            this.propsMenu = propsMenu;

            prevValue.DisposeOnDestroy(this);

            containerAbsoluteId = prop.Container.AbsoluteId;

            // The policy key is built from the property identifier and checked against the
            // container. Its live value is ANDed into "Visible" below.
            var resolutionDependantUiPolicy = RoleAndPermissionHelpers.EvaluateContentPolicy($"space:properties:{prop.Identifier}", prop.Container);
            resolutionDependantUiPolicy.DisposeOnDestroy(this);

            // Null when the metadata has no UiVisibility generator; otherwise a live evaluator
            // over it. A new evaluator is produced each time the metadata changes.
            var visValueDyn = prop.BaseMeta.Translating(m => m?.UiVisibility == null ? null : new GeneratorLiveValueEvaluator<bool>(m.UiVisibility, new GeneratorContext(prop.Container)));

            var vis = new Setting<bool>(true);

            IDisposable evalHook = null;
            // vis starts true, so a property with no visibility rule is hidden only by the policy.
            bools["Visible"] = HelperFunctions.AndSetting(vis, resolutionDependantUiPolicy.LiveValue, null);

            // Each new evaluator disposes the previous evaluator and its binding before binding
            // vis to the new result. When no rule remains, vis is reset to true.
            visValueDyn.Bind((n, o) =>
            {
                o?.Dispose();

                evalHook?.Dispose();
                evalHook = null;

                if (n != null)
                    evalHook = n.CurrentValue.Bind(cv => vis.Value = cv);
                else
                    vis.Value = true;
            });

            // The Bind callback only disposes evaluators it replaces, so the last evaluator and
            // its binding are released here.
            Disposed += () =>
            {
                visValueDyn.Value?.Dispose();
                evalHook?.Dispose();
            };

            // Both values come from the same error state: HasError is true when it is non-null,
            // and CurrError is its message or empty text.
            var hasErr = (prop as IPropertyDiagnostics).CurrentErrorState.Translating(err => err != null);
            var errStr = (prop as IPropertyDiagnostics).CurrentErrorState.Translating(err => err?.Message ?? "");

            bools["HasError"] = hasErr;
            strings["CurrError"] = errStr;

            strings["Name"] = prop.BaseMeta.Translating(m => m?.Name ?? "");

            var gContext = new GeneratorContext(prop.Container);
            var fSet = Singletons.SessionController().RoomSystem.GeneratorFactories;
            // The editing model is bound to the property, and that binding is disposed with this
            // component.
            var gEditor = prop.EditingModelForProperty(fSet);
            gEditor.BindEditingModelToProperty(prop, fSet).DisposeOnDestroy(this);

            var isOverridden = (prop as IPropertyDiagnostics).CurrPriority.Translating(cp => cp > 0);

            var isAnimated = (prop as IPropertyDiagnostics).CurrAssignmentId.Translating(cid => cid == "anim");

            // Overridden needs priority above zero and an assignment id other than "anim". For
            // example, priority 2 with assignment "anim" gives false, so animated values do not
            // show as overrides.
            bools["Overridden"] = HelperFunctions.AndSetting(isOverridden, isAnimated.Inverse(), null);

            bools["ShowingAdvancedOptions"] = UserSettings.Instance.ShowAdvancedPropertyOptions;
            bools["IsAdvanced"] = prop.BaseMeta.Translating(m => m?.Advanced ?? false);

            // A separator shows when the previous line's category id differs from this one. For
            // the first line the previous value is null, so the left side is null and the flag is
            // true unless this category id is also null.
            bools["HasSectionSeparator"] = prevValue.PrevValueSetting.Translating(p => p?.BaseMeta?.Value?.Category.Id != prop.BaseMeta.Value.Category.Id);

            // AlertChange becomes the callback the base class invokes when the editing model
            // changes.
            Setup(gEditor, AlertChange, 0, isOverridden, prop.Container);
        }

        /// <summary>
        /// Copies the property's absolute id to the clipboard, logs it and confirms with a dialog.
        /// </summary>
        public void CopyAbsolutePropertyId(VelletraPointerEvent cpe)
        {
            if (prop == null)
                return;

            string id = prop.AbsoluteId.ToString();
            HelperFunctions.CopyTextToClipboard(id);
            DebugOutput.Log($"Copied PropertyId: {id}");
            DialogHelper.Create.OkMessage(cpe.Context, "propertyid", "Property Id Copied", $"Copied '{id}'", 0);
        }

        public void SetToUseDefault()
        {
            var pendingLocalOps = new List<string>();

            // Looks up every live journal entry for this property's absolute id. The ids are
            // gathered so that one removal operation covers them all, and an empty list is still
            // posted.
            var pendingOps = Singletons.SessionController().LiveJournal.PropertiesBinding.FindLiveEntriesFor(prop.AbsoluteId, "-");

            pendingLocalOps.AddRange(pendingOps.Select(o => o.Id));

            //No other linking/animation/anything else, definitely should simply remove the property value
            var removeOp = new OpRemoveOpsLive(OpRemoveOpsLive.RemovalTypes.HidePropertyUpdatesForOwner)
            {
                OpsToRemove = pendingLocalOps,
            };

            Singletons.SessionController().PostOperation(removeOp);
        }

        /// <summary>
        /// Each typed branch casts the generator to the matching editing model and seeds the new
        /// generator type with the property's current value. Only the link branch returns. Every
        /// other property, matched or not, also reaches the untyped ChangeGenerator call at the
        /// end.
        /// </summary>
        protected override void DoChangeGeneratorTo(string newgeneratortype)
        {
            if (prop is ScalarProperty scalarProperty)
                (generator as GeneratorEditingModel<double, ScalarGeneratorMetadata>).ChangeGenerator(newgeneratortype, scalarProperty.Current.Value.Value);

            if (prop is BooleanProperty booleanProperty)
                (generator as GeneratorEditingModel<bool, BooleanGeneratorMetadata>).ChangeGenerator(newgeneratortype, booleanProperty.Current.Value.Value);

            if (prop is ColorProperty colorProperty)
                (generator as GeneratorEditingModel<Color4F, ColorGeneratorMetadata>).ChangeGenerator(newgeneratortype, colorProperty.Current.Value.Value);

            if (prop is StringProperty stringProperty)
                (generator as GeneratorEditingModel<string, StringGeneratorMetadata>).ChangeGenerator(newgeneratortype, stringProperty.Current.Value.Value);

            if (prop is VectorProperty vectorProperty)
                (generator as GeneratorEditingModel<Float4, VectorGeneratorMetadata>).ChangeGenerator(newgeneratortype, vectorProperty.Current.Value.Value);

            if (prop is TransformProperty transformProperty)
                (generator as GeneratorEditingModel<TransformComplete, TransformGeneratorMetadata>).ChangeGenerator(newgeneratortype, transformProperty.Current.Value.Value);

            if (prop is JsonProperty jsonProperty)
                (generator as GeneratorEditingModel<JsonObject, JsonGeneratorMetadata>).ChangeGenerator(newgeneratortype, jsonProperty.Current.Value.Value);

            if (prop is LinkProperty linkProperty)
            {
                (generator as GeneratorEditingModel<PropertyId, LinkGeneratorMetadata>).ChangeGenerator(newgeneratortype, linkProperty.Current.Value.Value);
                return;
            }

            generator.ChangeGenerator(newgeneratortype);
        }

        /// <summary>
        /// Each branch constructs the model's value, converts it with ToPb and builds the operation
        /// for that property type. If no branch matches, op stays null and nothing is posted.
        /// </summary>
        public void AlertChange(bool transient)
        {
            OpPropertyUpdateLive op = null;

            if (prop is ScalarProperty)
            {
                var pb = ((GeneratorEditingModel<double, ScalarGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildScalarPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (prop is BooleanProperty)
            {
                var pb = ((GeneratorEditingModel<bool, BooleanGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildBoolPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (prop is ColorProperty)
            {
                var pb = ((GeneratorEditingModel<Color4F, ColorGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildColorPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (prop is StringProperty)
            {
                var pb = ((GeneratorEditingModel<string, StringGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildStringPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (prop is LinkProperty)
            {
                var pb = ((GeneratorEditingModel<PropertyId, LinkGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildLinkPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (prop is VectorProperty)
            {
                var pb = ((GeneratorEditingModel<Float4, VectorGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildVectorPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (prop is TransformProperty)
            {
                var pb = ((GeneratorEditingModel<TransformComplete, TransformGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildTransformPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (prop is JsonProperty)
            {
                var pb = ((GeneratorEditingModel<JsonObject, JsonGeneratorMetadata>)generator).Construct().ToPb();
                op = PropertyOperationHelpers.BuildJsonPropertyOp(obId.Push(prop.Identifier), pb);
            }

            if (op != null)
            {
                // The first edit creates the live op and later edits only replace its data, so a
                // run of transient edits goes through one live op.
                if (liveOp == null)
                    liveOp = Singletons.SessionController().RoomSystem.LiveOpsSys.Create(op);
                else
                    liveOp.OpData = op;

                // When local application is not permitted, the op is marked to skip immediate
                // local handling but can still be posted.
                if (!liveOp.IsOpLocalAllowed(out _))
                    liveOp.SetDoNotUseImmediateLocalHandling();

                // A transient post keeps liveOp, so the next edit updates the same live op.
                if (transient)
                {
                    if (liveOp.IsOpTransientAllowed(out _))
                        liveOp.PostAsTransient();
                }
                else
                {
                    // If posting is not allowed, liveOp is kept and the next AlertChange reuses
                    // it.
                    if (liveOp.IsOpPostAllowed(out _))
                        liveOp.PostAndComplete();
                    else
                        return;

                    //Set to null to cleanly remove the lingering live op
                    liveOp = null;
                }
            }
        }

        /// <summary>
        /// Cancels a live op still pending, for example after transient posts with no final commit.
        /// </summary>
        private void OnDestroy()
        {
            base.OnDestroy();

            if (liveOp != null)
            {
                liveOp.Cancel();
                liveOp = null;
            }
        }
    }
}
