/*
 * Builds one line of a generator property editor. Setup fills the inherited keyed bindings with
 * name, description, indent, expansion, visible child generators and a dropdown of factory
 * options. It also keeps the dropdown selection and the generator's factory id in step in both
 * directions. The expanded flag and the primary child generator together decide which editing
 * model is presented. Whenever that model, its source generator or its metadata changes,
 * PresentedGemAndGeneratorChanged picks an editor prefab by value type and generator kind, and
 * InstantiateOrUpdate either refreshes the live editor or replaces it under EditorParent. Editor
 * callbacks write back through UpdateGenerator and report through alertChange; every other member
 * relies on fields that Setup assigns.
 */
using System;
using Assets._UI_Content.Bindings.Panels.PropertyEditors.GeneratorEditors;
using Velletra.Base.Collections;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm;
using Velletra.Comm.Comm.LiveTypes;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.ExpressionEval;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;
using Velletra.EngineConnector;
using System.Text.Json.Nodes;
using UnityEngine;
using Helpers = Velletra.EngineConnector.Helpers;
using Object = UnityEngine.Object;
using VectorEditingMetadata = Velletra.Comm.Comm.LiveTypes.VectorEditingMetadata;

namespace Velletra.UI.Content
{
    /// <summary>
    /// Shows at most one live editor at a time, kept in liveGeneratorEditor and parented under
    /// EditorParent. Subclasses can supply ContextualProperty and override DoChangeGeneratorTo to
    /// change how editors are chosen and how a type switch is applied.
    /// </summary>
    public class PropertyEditorLine : MenuBindingsAttachment
    {
        /// <summary>
        /// Editor templates chosen in PresentedGemAndGeneratorChanged, one per pairing of value
        /// type and generator kind. Only the one whose component type matches the TEditor argument
        /// passed with it gets a live editor.
        /// </summary>
        [SerializeField] private ScalarConstEditor ScalarConstEditorPrefab;
        [SerializeField] private BoolConstEditor BoolConstEditorPrefab;
        [SerializeField] private ColorConstEditor ColorConstEditorPrefab;
        [SerializeField] private StringConstEditor StringConstEditorPrefab;
        [SerializeField] private VectorConstEditor VectorConstEditorPrefab;
        /// <summary>
        /// Has the same component type as VectorConstEditorPrefab and is chosen only when the
        /// vector metadata's usage is Uvs. Because reuse in InstantiateOrUpdate is decided by
        /// component type, these two prefabs are not told apart when an existing editor is
        /// refreshed.
        /// </summary>
        [SerializeField] private VectorConstEditor VectorUvsConstEditorPrefab;
        [SerializeField] private EnumConstEditor EnumConstEditorPrefab;
        [SerializeField] private LinkConstEditor LinkEditorPrefab;
        [SerializeField] private LinkConstLibrarySourceEditor LinkLibrarySourceEditorPrefab;
        [SerializeField] private SetTransformFromUserPositionEditor SetTransfromEditorPrefab;
        [SerializeField] private ScalarSliderEditor ScalarSliderPrefab;
        [SerializeField] private ScalarPlaybackEditor ScalarPlaybackPrefab;
        [SerializeField] private ScalarPlaybackGeneratorEditor ScalarPlaybackGeneratorPrefab;
        [SerializeField] private ScalarScalerEditor ScalarScalerEditorPrefab;
        [SerializeField] private ScalarExpressionEditor ScalarExpressionEditorPrefab;
        [SerializeField] private StringExpressionEditor StringExpressionEditorPrefab;
        [SerializeField] private LinkExpressionEditor LinkExpressionEditorPrefab;
        [SerializeField] private VectorExpressionEditor VectorExpressionEditorPrefab;
        [SerializeField] private ColorExpressionEditor ColorExpressionEditorPrefab;
        [SerializeField] private BooleanExpressionEditor BooleanExpressionEditorPrefab;
        [SerializeField] private JsonExpressionEditor JsonExpressionEditorPrefab;
        [SerializeField] private TransformExpressionEditor TransformExpressionEditorPrefab;
        [SerializeField] private ScalarRefEditor ScalarRefEditorPrefab;
        [SerializeField] private StringRefEditor StringRefEditorPrefab;
        [SerializeField] private LinkRefEditor LinkRefEditorPrefab;
        [SerializeField] private VectorRefEditor VectorRefEditorPrefab;
        [SerializeField] private ColorRefEditor ColorRefEditorPrefab;
        [SerializeField] private BooleanRefEditor BooleanRefEditorPrefab;
        [SerializeField] private JsonRefEditor JsonRefEditorPrefab;
        [SerializeField] private TransformRefEditor TransformRefEditorPrefab;
        [SerializeField] private NamedGeneratorEditor NamedGeneratorEditorPrefab;
        [SerializeField] private PropertyValueConstEditor PropertyValueConstPrefab;
        /// <summary>
        /// Setup assigns its element prefab, looked up by the name "Generator Editor", before the
        /// child generator list is bound.
        /// </summary>
        [SerializeField] private VelletraCollectionManager collectionManager;

        /// <summary>
        /// Parent of the live editor instance. ClearEditor destroys its children and FixChildLayers
        /// re-layers them. OnDestroy sets it to null, so callbacks that arrive later return early.
        /// </summary>
        [SerializeField] private Transform EditorParent;

        private IReadonlySetting<string> srcGenType; //I need to hold a reference as hook can be GCd
        /// <summary>
        /// Assigned once in Setup; it is the model whose factory options and factory id drive the
        /// dropdown.
        /// </summary>
        protected GeneratorEditingModel generator;
        protected PropertySetManager propertyContext;
        /// <summary>
        /// Receives true after an editor replaces the generator value, and false from an editor's
        /// second callback and after a dropdown type change.
        /// </summary>
        private Action<bool> alertChange;

        /// <summary>
        /// Starts true but is overwritten in Setup. It is published as both a changeable and a
        /// read-only binding, so the UI can toggle it and presentedGem reacts.
        /// </summary>
        private ISetting<bool> expanded = new Setting<bool>(true);

        /// <summary>
        /// Null here. When non-null, a read-only or overridden property is shown with
        /// PropertyValueConstEditor, and for every value type except transform an unrecognised
        /// generator kind falls back to that editor instead of NamedGeneratorEditor.
        /// </summary>
        protected virtual IProperty ContextualProperty => null;

        //User can change the selected generator type
        private ISetting<string> genTypeSelection = new Setting<string>();

        /// <summary>
        /// The editor currently shown. InstantiateOrUpdate refreshes it in place when it already
        /// has the wanted component type; ClearEditor disposes it and sets it to null.
        /// </summary>
        private IGeneratorEditorCommon liveGeneratorEditor;
        /// <summary>
        /// When true, the child generator section is hidden, the line starts collapsed, and a
        /// non-null ContextualProperty forces the read-only value editor.
        /// </summary>
        private IReadonlySetting<bool> isOverriden;

        /// <summary>
        /// Published as CanCopyGeneratorValue and reset to false at the start of every
        /// presented-model change.
        /// </summary>
        private Setting<bool> generatorValueCanBeCopied = new Setting<bool>(false);
        /// <summary>
        /// Subscriptions released in OnDestroy; they would otherwise keep calling back into a
        /// destroyed line.
        /// </summary>
        private IDisposable factoryOptionsHook;
        private IDisposable metadataHook;

        /// <summary>
        /// Indent per nesting level: depth 0 gives 0, and depth 2 gives 2 * 10 = 20.
        /// </summary>
        private const float identSize = 10;

        /// <summary>
        /// Must be called once, before the line is used. depth sets the indent, and each child line
        /// gets depth + 1. Hooks are attached in order so that the dropdown is seeded before it is
        /// listened to, and the editor is built last, once all bindings exist.
        /// </summary>
        public void Setup(GeneratorEditingModel generator, Action<bool> alertChange, int depth,
            IReadonlySetting<bool> isOverriden, PropertySetManager propertyContext)
        {
            collectionManager.ElementPrefab = Singletons.UiPrefabLookup().GetUiPrefabByName("Generator Editor");
            this.isOverriden = isOverriden;
            this.generator = generator;
            this.propertyContext = propertyContext;
            this.alertChange = alertChange;
            
            // Children whose metadata is null count as visible; only metadata with Hidden set to
            // true removes a child.
            var visibleChildGens = new NotifyListFilterer<GeneratorEditingModel>(generator.ChildGenerators);
            visibleChildGens.AddFilter(gen => !(gen.BaseMeta.Value?.Hidden ?? false));
            visibleChildGens.DisposeOnDestroy(this);
            // Wraps each visible child in a GeneratorEditorOption one level deeper that shares
            // alertChange and propertyContext, so nested lines indent one step further.
            var childGens = new NotifyListTranslator<GeneratorEditingModel, GeneratorEditorOption>(visibleChildGens.Result, e => new GeneratorEditorOption(e, alertChange, depth + 1, propertyContext));
            childGens.DisposeOnDestroy(this);

            elementLists["ChildGenerators"] = childGens.Result;
            bools["ShowingAdvancedOptions"] = UserSettings.Instance.ShowAdvancedPropertyOptions;
            // True only when the line is not overridden and at least one visible child exists. For
            // example, three children of which two are hidden gives a count of 1, so the section
            // shows.
            bools["HasChildGenerators"] = HelperFunctions.AndSetting(HelperFunctions.Inverse(isOverriden), visibleChildGens.Result.CountSetting.Translating(c => c > 0), null);

            // ReSharper disable once Unity.NoNullPropagation
            expanded.Value = generator.PrimaryChildGenerator.Value == null && !isOverriden.Value;
            changeableBools["Expanded"] = expanded;
            bools["Expanded"] = expanded;
            // Null metadata yields empty strings rather than null bindings.
            strings["Name"] = generator.BaseMeta.Translating(m => m?.Name ?? "");
            strings["Description"] = generator.BaseMeta.Translating(m => m?.Description ?? "");
            bools["CanCopyGeneratorValue"] = generatorValueCanBeCopied;

            // Each factory option is a pair whose parts A and B become the dropdown item's two
            // constructor arguments.
            var factoryOptions = new NotifyList<DropdownOption>();
            foreach (var option in generator.GetFactoryOptions())
                factoryOptions.Add(new DropdownOption(option.A, option.B));

            // The list is cleared and refilled in full whenever the model reports that its factory
            // options changed.
            factoryOptionsHook = generator.HookFactoryOptionsChanging(() =>
            {
                factoryOptions.Clear();
                foreach (var option in generator.GetFactoryOptions())
                    factoryOptions.Add(new DropdownOption(option.A, option.B));
            });

            srcGenType = generator.GetMyFactoryId();
            srcGenType.ChangedEvent += SrcGenTypeOnChangedEvent;
            // Called once by hand so the dropdown shows the current type right away; a null
            // factory id is shown as UseDefault.
            SrcGenTypeOnChangedEvent(srcGenType.Value, null);

            dropdownValues["GeneratorChoice"] = genTypeSelection;
            dropdownItemLists["GeneratorOptions"] = factoryOptions;

            // Subscribed after the seeding call. Both the order and the debounce keep the initial
            // sync from calling ChangeGenerator.
            genTypeSelection.ChangedEvent += GenTypeSelectionChange;

            floats["Indent"] = new Setting<float>(depth * identSize);

            // Decides which model's editor is shown. When expanded, the line shows itself; when
            // collapsed, it shows the primary child, or itself if there is none.
            var presentedGem = new MultiTripleTranslatingSetting<bool, GeneratorEditingModel, GeneratorEditingModel, GeneratorEditingModel>(
                expanded, new Setting<GeneratorEditingModel>(generator), generator.PrimaryChildGenerator,
                (exp, self, primarychild) => exp ? self : (primarychild ?? self));

            // Pairs the presented model with its source generator, so a change to either one
            // produces a new pair and re-runs editor selection.
            unifiedTupledPresentedGemAndGenerator = presentedGem.SubSettingReadonly(gem => gem.ReadonlyBaseSrcGenerator.Translating(n => Tuple.Create(gem, n)));

            //Need to unsub previous editor
            metadataHook = presentedGem.SubSettingReadonly(gem => gem.BaseMeta).Hook(MetaUpdated);

            // The binding is disposed on destroy; every pair change goes to
            // PresentedGemAndGeneratorChanged.
            unifiedTupledPresentedGemAndGenerator.Bind(PresentedGemAndGeneratorChanged).DisposeOnDestroy(this);
        }

        /// <summary>
        /// Rebuilds the editor when the presented model's metadata changes, because metadata
        /// decides between prefabs (slider or plain, enum or text, library or link).
        /// </summary>
        private void MetaUpdated(GeneratorMetadata obj)
        {
            if (EditorParent == null) return;

            // The null old pair makes prevGem null, so it differs from the current model and
            // ClearEditor runs. The editor is then rebuilt from scratch with the new metadata.
            // Null metadata leaves the current editor in place.
            if (obj != null)
                PresentedGemAndGeneratorChanged(unifiedTupledPresentedGemAndGenerator.Value, null); //Should re-trigger everything
        }

        /// <summary>
        /// True only while the dropdown is being set from the model, so GenTypeSelectionChange does
        /// not send that value back to ChangeGenerator.
        /// </summary>
        private bool debounce;

        /// <summary>
        /// Mirrors the model's factory id into the dropdown without treating it as a user choice.
        /// </summary>
        private void SrcGenTypeOnChangedEvent(string newvalue, string oldvalue)
        {
            debounce = true;
            try
            {
                //This will always work, since they all start with a const generator
                //this is more of a kind of confirmation
                genTypeSelection.Value = newvalue ?? "UseDefault";
            }
            finally
            {
                // Reset in finally, so an exception thrown by a dropdown listener cannot leave
                // user selections ignored for good.
                debounce = false;
            }
        }

        //IProperty should be the highest editor that is a "container" of this generator (but it's okay if it's not actually)

        private IReadonlySetting<Tuple<GeneratorEditingModel, IGenerator>> unifiedTupledPresentedGemAndGenerator;

        /// <summary>
        /// Chooses and configures the editor for the current pair. Value type and model type must
        /// both match a branch. Within a branch, a read-only or overridden contextual property
        /// comes first, then the concrete generator class, then metadata flags.
        /// </summary>
        private void PresentedGemAndGeneratorChanged(Tuple<GeneratorEditingModel, IGenerator> newvaluepair, Tuple<GeneratorEditingModel, IGenerator> oldvaluepair)
        {
            // Reset on every change; nothing in this class sets it back to true.
            generatorValueCanBeCopied.Value = false;

            var newvalue = newvaluepair?.Item2;
            // ReSharper disable once UnusedVariable : It's just handy to have this here for debugging
            var old = oldvaluepair?.Item2;

            var curGemRaw = newvaluepair?.Item1;
            var prevGem = oldvaluepair?.Item1;

            // Switching between models always drops the old editor, even when the new one would
            // use the same component type. Pairs for the same model keep the editor, so it can be
            // refreshed in place.
            if (curGemRaw != prevGem)
                ClearEditor(); //Stop control at the edge of generator editors whenever we switch gems

            if (newvalue is IGenerator<double> number && curGemRaw is GeneratorEditingModel<double, ScalarGeneratorMetadata> scalarGem)
            {
                // Applies only when ContextualProperty is non-null. With a null contextual
                // property, read-only or overridden scalars still get an editable editor.
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<double, ScalarGeneratorMetadata, PropertyValueConstEditor>(scalarGem, number, PropertyValueConstPrefab);
                }
                else if (newvalue is ScalarGeneratorConst)
                {
                    // The order of checks matters. Enum interpretation wins over a range: metadata
                    // with an Enum type and a UiRangeMax still gets ScalarScalerEditor. A non-enum
                    // scalar with UiRangeMax of 1 gets the slider, and one with no UiRangeMax gets
                    // the plain field.
                    if (scalarGem.Meta?.Value?.Edit?.ScalarType == ScalarEditingMetadata.ScalarInterpretationEnum.Enum)
                        InstantiateOrUpdate<double, ScalarGeneratorMetadata, ScalarScalerEditor>(scalarGem, number, ScalarScalerEditorPrefab);
                    else if (scalarGem.Meta?.Value?.Edit?.UiRangeMax is not null)
                        InstantiateOrUpdate<double, ScalarGeneratorMetadata, ScalarSliderEditor>(scalarGem, number, ScalarSliderPrefab);
                    else
                        InstantiateOrUpdate<double, ScalarGeneratorMetadata, ScalarConstEditor>(scalarGem, number, ScalarConstEditorPrefab);
                }
                else if (newvalue is ScalarGeneratorPlaybackBasic)
                {
                    // Playback generators get the container-aware editor only when propertyContext
                    // holds an IPlayableContainerContext; otherwise they get the standalone
                    // playback generator editor.
                    if (propertyContext.HasContextOfType<IPlayableContainerContext>())
                        InstantiateOrUpdate<double, ScalarGeneratorMetadata, ScalarPlaybackEditor>(scalarGem, number, ScalarPlaybackPrefab);
                    else
                        InstantiateOrUpdate<double, ScalarGeneratorMetadata, ScalarPlaybackGeneratorEditor>(scalarGem, number, ScalarPlaybackGeneratorPrefab);
                }
                else if (newvalue is ScalarGeneratorExpression)
                {
                    InstantiateOrUpdate<double, ScalarGeneratorMetadata, ScalarExpressionEditor>(scalarGem, number, ScalarExpressionEditorPrefab);
                }
                else if (newvalue is ScalarGeneratorRef)
                {
                    InstantiateOrUpdate<double, ScalarGeneratorMetadata, ScalarRefEditor>(scalarGem, number, ScalarRefEditorPrefab);
                }
                else //Unknown Generator Type, should never occur
                {
                    // Fallback for scalar kinds not listed above.
                    if (ContextualProperty != null)
                        InstantiateOrUpdate<double, ScalarGeneratorMetadata, PropertyValueConstEditor>(scalarGem, number, PropertyValueConstPrefab);
                    else
                    {
                        InstantiateOrUpdate<double, ScalarGeneratorMetadata, NamedGeneratorEditor>(scalarGem, number, NamedGeneratorEditorPrefab);
                    }
                }
            }
            else if (newvalue is IGenerator<string> s && curGemRaw is GeneratorEditingModel<string, StringGeneratorMetadata> stringGen)
            {
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<string, StringGeneratorMetadata, PropertyValueConstEditor>(stringGen, s, PropertyValueConstPrefab);
                }
                else 
                {
                    if (newvalue is StringGeneratorConst)
                    {
                        // A null or empty EnumerationOptions list gives the free text editor; one
                        // or more options give the enum picker.
                        if (stringGen.Meta?.Value?.Edit?.EnumerationOptions?.Count > 0)
                            InstantiateOrUpdate<string, StringGeneratorMetadata, EnumConstEditor>(stringGen, s, EnumConstEditorPrefab);
                        else
                            InstantiateOrUpdate<string, StringGeneratorMetadata, StringConstEditor>(stringGen, s, StringConstEditorPrefab);
                    }
                    else if (newvalue is StringGeneratorExpression)
                    {
                        InstantiateOrUpdate<string, StringGeneratorMetadata, StringExpressionEditor>(stringGen, s, StringExpressionEditorPrefab);
                    }
                    else if (newvalue is StringGeneratorRef)
                    {
                        InstantiateOrUpdate<string, StringGeneratorMetadata, StringRefEditor>(stringGen, s, StringRefEditorPrefab);
                    }
                    else //Unknown Generator Type, should never occur
                    {
                        if (ContextualProperty != null)
                            InstantiateOrUpdate<string, StringGeneratorMetadata, PropertyValueConstEditor>(stringGen, s, PropertyValueConstPrefab);
                        else
                        {
                            InstantiateOrUpdate<string, StringGeneratorMetadata, NamedGeneratorEditor>(stringGen, s, NamedGeneratorEditorPrefab);
                        }
                    }
                }
            }
            else if (newvalue is IGenerator<PropertyId> l && curGemRaw is GeneratorEditingModel<PropertyId, LinkGeneratorMetadata> linkGem)
            {
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<PropertyId, LinkGeneratorMetadata, PropertyValueConstEditor>(linkGem, l, PropertyValueConstPrefab);
                }
                else
                {
                    if (newvalue is LinkGeneratorConst)
                    {
                        // Only DirectToLibrary set to true picks the library source editor; false
                        // or missing metadata picks the ordinary link editor.
                        if (linkGem.Meta?.Value?.Edit?.DirectToLibrary == true)
                            InstantiateOrUpdate<PropertyId, LinkGeneratorMetadata, LinkConstLibrarySourceEditor>(linkGem, l, LinkLibrarySourceEditorPrefab);
                        else
                            InstantiateOrUpdate<PropertyId, LinkGeneratorMetadata, LinkConstEditor>(linkGem, l, LinkEditorPrefab);
                    }
                    else if (newvalue is LinkGeneratorExpression)
                    {
                        InstantiateOrUpdate<PropertyId, LinkGeneratorMetadata, LinkExpressionEditor>(linkGem, l, LinkExpressionEditorPrefab);
                    }
                    else if (newvalue is LinkGeneratorRef)
                    {
                        InstantiateOrUpdate<PropertyId, LinkGeneratorMetadata, LinkRefEditor>(linkGem, l, LinkRefEditorPrefab);
                    }
                    else //Unknown Generator Type, should never occur
                    {
                        if (ContextualProperty != null)
                            InstantiateOrUpdate<PropertyId, LinkGeneratorMetadata, PropertyValueConstEditor>(linkGem, l, PropertyValueConstPrefab);
                        else
                        {
                            InstantiateOrUpdate<PropertyId, LinkGeneratorMetadata, NamedGeneratorEditor>(linkGem, l, NamedGeneratorEditorPrefab);
                        }
                    }
                }
            }
            else if (newvalue is IGenerator<Float4> v && curGemRaw is GeneratorEditingModel<Float4, VectorGeneratorMetadata> vecGem)
            {
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<Float4, VectorGeneratorMetadata, PropertyValueConstEditor>(vecGem, v, PropertyValueConstPrefab);
                }
                else
                {
                    if (newvalue is VectorGeneratorConst)
                    {
                        // Uvs usage swaps in a different prefab of the same editor type.
                        if (vecGem.Meta?.Value?.Edit?.Usage == VectorEditingMetadata.Types.VectorInterpretationEnum.Uvs)
                            InstantiateOrUpdate<Float4, VectorGeneratorMetadata, VectorConstEditor>(vecGem, v, VectorUvsConstEditorPrefab);
                        else
                            InstantiateOrUpdate<Float4, VectorGeneratorMetadata, VectorConstEditor>(vecGem, v, VectorConstEditorPrefab);
                    }
                    else if (newvalue is VectorGeneratorExpression)
                    {
                        InstantiateOrUpdate<Float4, VectorGeneratorMetadata, VectorExpressionEditor>(vecGem, v, VectorExpressionEditorPrefab);
                    }
                    else if (newvalue is VectorGeneratorRef)
                    {
                        InstantiateOrUpdate<Float4, VectorGeneratorMetadata, VectorRefEditor>(vecGem, v, VectorRefEditorPrefab);
                    }
                    else //Unknown Generator Type, should never occur
                    {
                        if (ContextualProperty != null)
                            InstantiateOrUpdate<Float4, VectorGeneratorMetadata, PropertyValueConstEditor>(vecGem, v, PropertyValueConstPrefab);
                        else
                        {
                            InstantiateOrUpdate<Float4, VectorGeneratorMetadata, NamedGeneratorEditor>(vecGem, v, NamedGeneratorEditorPrefab);
                        }
                    }
                }
            }
            else if (newvalue is IGenerator<Color4F> c && curGemRaw is GeneratorEditingModel<Color4F, ColorGeneratorMetadata> colGen)
            {
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<Color4F, ColorGeneratorMetadata, PropertyValueConstEditor>(colGen, c, PropertyValueConstPrefab);
                }
                else
                {
                    if (newvalue is ColorGeneratorConst)
                    {
                        InstantiateOrUpdate<Color4F, ColorGeneratorMetadata, ColorConstEditor>(colGen, c, ColorConstEditorPrefab);
                    }
                    else if (newvalue is ColorGeneratorExpression)
                    {
                        InstantiateOrUpdate<Color4F, ColorGeneratorMetadata, ColorExpressionEditor>(colGen, c, ColorExpressionEditorPrefab);
                    }
                    else if (newvalue is ColorGeneratorRef)
                    {
                        InstantiateOrUpdate<Color4F, ColorGeneratorMetadata, ColorRefEditor>(colGen, c, ColorRefEditorPrefab);
                    }
                    else //Unknown Generator Type, should never occur
                    {
                        if (ContextualProperty != null)
                            InstantiateOrUpdate<Color4F, ColorGeneratorMetadata, PropertyValueConstEditor>(colGen, c, PropertyValueConstPrefab);
                        else
                        {
                            InstantiateOrUpdate<Color4F, ColorGeneratorMetadata, NamedGeneratorEditor>(colGen, c, NamedGeneratorEditorPrefab);
                        }
                    }
                }
            }
            else if (newvalue is IGenerator<bool> b && curGemRaw is GeneratorEditingModel<bool, BooleanGeneratorMetadata> boolGen)
            {
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<bool, BooleanGeneratorMetadata, PropertyValueConstEditor>(boolGen, b, PropertyValueConstPrefab);
                }
                else
                {

                    if (newvalue is BooleanGeneratorConst)
                    {
                        InstantiateOrUpdate<bool, BooleanGeneratorMetadata, BoolConstEditor>(boolGen, b, BoolConstEditorPrefab);
                    }
                    else if (newvalue is BooleanGeneratorExpression)
                    {
                        InstantiateOrUpdate<bool, BooleanGeneratorMetadata, BooleanExpressionEditor>(boolGen, b, BooleanExpressionEditorPrefab);
                    }
                    else if (newvalue is BooleanGeneratorRef)
                    {
                        InstantiateOrUpdate<bool, BooleanGeneratorMetadata, BooleanRefEditor>(boolGen, b, BooleanRefEditorPrefab);
                    }
                    else //Unknown Generator Type, should never occur
                    {
                        if (ContextualProperty != null)
                            InstantiateOrUpdate<bool, BooleanGeneratorMetadata, PropertyValueConstEditor>(boolGen, b, PropertyValueConstPrefab);
                        else
                        {
                            InstantiateOrUpdate<bool, BooleanGeneratorMetadata, NamedGeneratorEditor>(boolGen, b, NamedGeneratorEditorPrefab);
                        }
                    }
                }
            }
            else if (newvalue is IGenerator<TransformComplete> t && curGemRaw is GeneratorEditingModel<TransformComplete, TransformGeneratorMetadata> transGem)
            {
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<TransformComplete, TransformGeneratorMetadata, PropertyValueConstEditor>(transGem, t, PropertyValueConstPrefab);
                }
                else
                {
                    // The user-position editor is used only when metadata allows it and the
                    // generator is one of the four set kinds listed. A set kind without that
                    // permission drops to the final fallback.
                    if (transGem.Meta.Value?.Edit?.AllowSetFromUserTransform == true &&
                        ((newvalue is TransformSetGeneratorSrt) ||
                         (newvalue is TransformSetGeneratorSqt) ||
                         (newvalue is TransformSetGeneratorLookat) ||
                         (newvalue is TransformSetGeneratorUseDefault)))
                    {
                        InstantiateOrUpdate<TransformComplete, TransformGeneratorMetadata, SetTransformFromUserPositionEditor>(transGem, t, SetTransfromEditorPrefab);
                    }
                    else if (newvalue is TransformSetGeneratorExpression)
                    {
                        InstantiateOrUpdate<TransformComplete, TransformGeneratorMetadata, TransformExpressionEditor>(transGem, t, TransformExpressionEditorPrefab);
                    }
                    else if (newvalue is TransformSetGeneratorRef)
                    {
                        InstantiateOrUpdate<TransformComplete, TransformGeneratorMetadata, TransformRefEditor>(transGem, t, TransformRefEditorPrefab);
                    }
                    else //Unknown Generator Type, should never occur
                    {
                        // Unlike the other value types, this fallback never uses
                        // PropertyValueConstEditor, even when a contextual property exists.
                        InstantiateOrUpdate<TransformComplete, TransformGeneratorMetadata, NamedGeneratorEditor>(transGem, t, NamedGeneratorEditorPrefab);
                    }
                }
            }
            else if (newvalue is IGenerator<JsonObject> js && curGemRaw is GeneratorEditingModel<JsonObject, JsonGeneratorMetadata> jsGem)
            {
                if (ContextualProperty != null && (ContextualProperty.BaseMeta?.Value?.Readonly == true || isOverriden.Value))
                {
                    InstantiateOrUpdate<JsonObject, JsonGeneratorMetadata, PropertyValueConstEditor>(jsGem, js, PropertyValueConstPrefab);
                }
                else
                {
                    // Only expression and ref JSON generators have their own editors; every other
                    // JSON generator goes to the fallback below.
                    if (newvalue is JsonGeneratorExpression)
                    {
                        InstantiateOrUpdate<JsonObject, JsonGeneratorMetadata, JsonExpressionEditor>(jsGem, js, JsonExpressionEditorPrefab);
                    }
                    else if (newvalue is JsonGeneratorRef)
                    {
                        InstantiateOrUpdate<JsonObject, JsonGeneratorMetadata, JsonRefEditor>(jsGem, js, JsonRefEditorPrefab);
                    }
                    else //Unknown Generator Type, should never occur
                    {
                        if (ContextualProperty != null)
                            InstantiateOrUpdate<JsonObject, JsonGeneratorMetadata, PropertyValueConstEditor>(jsGem, js, PropertyValueConstPrefab);
                        else
                        {
                            InstantiateOrUpdate<JsonObject, JsonGeneratorMetadata, NamedGeneratorEditor>(jsGem, js, NamedGeneratorEditorPrefab);
                        }
                    }
                }
            }
            else
            {
                //Clean up all the instantiated editors (entire tree below this generator changed type), list will be recreated from child generators
                ClearEditor();
            }

            // Runs after every dispatch, so a newly instantiated editor takes on this line's
            // layer.
            FixChildLayers();
        }

        /// <summary>
        /// Reuses the live editor when it already has the component type TEditor, passing in the
        /// new value (and the new metadata, for typed editors). Otherwise it clears the old editor
        /// and instantiates a fresh one under EditorParent. The metadata is cast with as, so
        /// metadata of another type arrives as null.
        /// </summary>
        private void InstantiateOrUpdate<T, TMeta, TEditor>(GeneratorEditingModel<T, TMeta> curGem, IGenerator<T> newvalue, Object editorInstantiationPrefab) 
            where TMeta : GeneratorMetadata, new() where TEditor : Object, IGeneratorEditorCommon
        {
            //See if it's the type we want to have, and if so, update its values instead
            if (liveGeneratorEditor != null && liveGeneratorEditor is TEditor same)
            {
                // Only the typed interface receives metadata; untyped editors are refreshed with
                // the value alone.
                if (same is IGeneratorEditor<T, TMeta> typed)
                {
                    typed.UpdateValue(newvalue);
                    typed.UpdateMeta(curGem.BaseMeta.Value as TMeta);
                }
                else if (same is IUntypedGeneratorEditor untyped)
                {
                    untyped.UpdateValue(newvalue);
                }
            }
            else
            {
                // Keeps the one-editor rule: the old editor is disposed and its objects destroyed
                // before a new one is created.
                if (liveGeneratorEditor != null)
                    ClearEditor();

                var instantiatedEditor = Object.Instantiate(editorInstantiationPrefab, EditorParent);
                if (instantiatedEditor == null)
                    return;

                // A clone that does not have the component type TEditor returns here, and
                // liveGeneratorEditor stays null.
                if (!((instantiatedEditor as TEditor) is var editor) || editor == null)
                    return;

                // Stored before Setup runs on the editor, so the next refresh finds and reuses
                // this instance.
                liveGeneratorEditor = editor;

                // Interfaces are checked in this order, so an editor that edits the property
                // directly is set up with ContextualProperty rather than the generator value, even
                // if it also implements a generator interface.
                if (editor is IPropertyDirectEditor propDirect)
                {
                    propDirect.Setup(ContextualProperty, propertyContext,
                        changeTo =>
                        {
                            // The cast with as turns a value of another generator type into null
                            // before it reaches UpdateGenerator. The model is updated before
                            // alertChange is told.
                            curGem.UpdateGenerator(changeTo as IGenerator<T>);
                            alertChange(true);
                        },
                        () =>
                        {
                            alertChange(false);
                        });
                }
                else if (editor is IGeneratorEditor<T, TMeta> ge)
                {
                    // Typed editors receive the current generator and its metadata, both already
                    // cast to this branch's types.
                    ge.Setup(newvalue, curGem.BaseMeta.Value as TMeta, propertyContext,
                        changeTo =>
                        {
                            curGem.UpdateGenerator(changeTo);
                            alertChange(true);
                        },
                        () =>
                        {
                            alertChange(false);
                        });
                }
                else if (editor is IUntypedGeneratorEditor un)
                {
                    // Untyped editors get no metadata, and their results are cast back to
                    // IGenerator<T> with as.
                    un.Setup(newvalue, propertyContext
                        , changeTo =>
                        {
                            curGem.UpdateGenerator(changeTo as IGenerator<T>);
                            alertChange(true);
                        },
                        () =>
                        {
                            alertChange(false);
                        });
                }

            }
        }

        /// <summary>
        /// Sets every child of EditorParent, and all of their descendants, to this object's layer.
        /// </summary>
        private void FixChildLayers()
        {
            if (EditorParent == null)
                return;

            //Ensure that this UI element and <my layer> is passed all the way down
            foreach (var child in EditorParent.GetAllChildren())
                child.gameObject.SetLayerRecursive(gameObject.layer);
        }

        /// <summary>
        /// Disposes the tracked editor, then disposes any IDisposable component on each child of
        /// EditorParent and destroys the child. Unity's Destroy takes effect at the end of the
        /// frame, so the objects still exist for the rest of this call.
        /// </summary>
        private void ClearEditor()
        {
            liveGeneratorEditor?.Dispose();
            liveGeneratorEditor = null;

            if (EditorParent == null)
                return;

            foreach (var child in EditorParent.GetAllChildren())
            {
                // Each child returned by GetAllChildren is cast to Component directly, so a child
                // that is not a Component throws here.
                var comp = (Component)child;
                var disp = comp.GetComponent<IDisposable>();
                // ReSharper disable once Unity.NoNullPropagation
                disp?.Dispose();
                Destroy(comp.gameObject);
            }
        }

        /// <summary>
        /// Handles a user pick in the GeneratorChoice dropdown. Sets made by
        /// SrcGenTypeOnChangedEvent are ignored while debounce is on.
        /// </summary>
        private void GenTypeSelectionChange(string newvalue, string oldvalue)
        {
            if (debounce)
                return;

            // When the model accepts the new type, its factory id changes and the resulting pair
            // change rebuilds the editor, so this handler does not touch the editor itself.
            DoChangeGeneratorTo(newvalue);

            alertChange?.Invoke(false);
        }

        /// <summary>
        /// The topmost level is the only thing that actually has control to change their GEM json (the faux json spreadsheet type)
        /// </summary>
        protected virtual void DoChangeGeneratorTo(string newgeneratortype)
        {
            //If it's the topmost, then this should not work, this shouldve been overridden in the topmost version (PropertyEditorTopStub)
            generator.ChangeGenerator(newgeneratortype);
        }

        /// <summary>
        /// Tears down in order: the base cleanup first, then the live editor and its objects, then
        /// the metadata and factory option hooks and both event subscriptions. EditorParent is
        /// cleared last.
        /// </summary>
        private void OnDestroy()
        {
            base.OnDestroy();

            ClearEditor();

            metadataHook?.Dispose();
            metadataHook = null;

            genTypeSelection.ChangedEvent -= GenTypeSelectionChange;
            // srcGenType is assigned only in Setup, so this line depends on Setup having run.
            srcGenType.ChangedEvent -= SrcGenTypeOnChangedEvent;
            factoryOptionsHook?.Dispose();
            factoryOptionsHook = null;

            // Cleared last so that MetaUpdated, FixChildLayers and ClearEditor return early if a
            // hook still fires after destruction.
            EditorParent = null;
        }
    }
}
