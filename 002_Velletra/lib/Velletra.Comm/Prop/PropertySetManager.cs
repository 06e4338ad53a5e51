using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop.BoolProp;
using Velletra.Comm.Prop.ColorProp;
using Velletra.Comm.Prop.ContainerContext;
using Velletra.Comm.Prop.Gen;
using Velletra.Comm.Prop.JsonProp;
using Velletra.Comm.Prop.LinkProp;
using Velletra.Comm.Prop.ScalarProp;
using Velletra.Comm.Prop.StringProp;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.Comm.Prop
{
    /// <summary>
    /// A node of the room's property tree: named properties, named child nodes and the contexts that say
    /// what the node stands for (a root object, a holo part, a texture asset...). Nodes and property objects
    /// are created on first lookup, so an operation or a reference can name them before the object that
    /// defines them has loaded; a property has a value once it is defined or assigned.
    /// </summary>
    public class PropertySetManager
    {
        private readonly Dictionary<string, IProperty> properties = new Dictionary<string, IProperty>();
        private readonly NotifyDictionary<string, IProperty> definedProperties = new NotifyDictionary<string, IProperty>();
        private readonly NotifyDictionary<string, PropertySetManager> children = new NotifyDictionary<string, PropertySetManager>();
        private readonly NotifyList<IPropertyContainerContext> contexts = new NotifyList<IPropertyContainerContext>();
        private readonly GeneratorFactorySet factorySet;

        /// <summary>A new root node (the room's property tree).</summary>
        public PropertySetManager(GeneratorFactorySet factorySet = null)
        {
            Id = "";
            AbsoluteId = PropertyId.Root;
            this.factorySet = factorySet ?? GeneratorFactorySet.Default;
        }

        private PropertySetManager(PropertySetManager parent, string id)
        {
            Parent = parent;
            Id = id;
            AbsoluteId = parent.AbsoluteId.Push(id);
            factorySet = parent.factorySet;
        }

        /// <summary>The node's name inside its parent ("" for the root).</summary>
        public string Id { get; }
        public PropertySetManager Parent { get; }
        public PropertyId AbsoluteId { get; }
        public PropertySetManager Root => Parent == null ? this : Parent.Root;
        public GeneratorFactorySet FactorySet => factorySet;

        /// <summary>The defined properties, by name.</summary>
        public IReadonlyNotifyDictionary<string, IProperty> AllProperties => definedProperties;

        /// <summary>The child nodes, by name.</summary>
        public IReadonlyNotifyDictionary<string, PropertySetManager> AllChildren => children;

        public IReadonlyNotifyList<IPropertyContainerContext> ContainerContexts => contexts;

        /// <summary>Raised when a property object is created in this node (on first lookup or definition).</summary>
        public event Action<IProperty> PropertyCreated;

        /// <summary>Raised on the root whenever a node is added anywhere in the tree.</summary>
        public event Action<PropertySetManager> ContainerAdded;

        /// <summary>Raised on the root whenever a context is added to or removed from any node.</summary>
        public event Action<PropertySetManager> ContextsChanged;

        // ---- nodes ----

        /// <summary>The child node <paramref name="id"/>, created when missing.</summary>
        public PropertySetManager GetContainer(string id)
        {
            if (string.IsNullOrEmpty(id))
                return this;
            PropertySetManager child;
            lock (children)
            {
                if (children.TryGetValue(id, out child))
                    return child;
                child = new PropertySetManager(this, id);
                children.Add(id, child);
            }
            Root.ContainerAdded?.Invoke(child);
            return child;
        }

        /// <summary>
        /// The node at <paramref name="id"/>: absolute ids start at the root, relative ones here. Missing
        /// nodes are created; ".." above the root stays at the root.
        /// </summary>
        public PropertySetManager SearchForContainer(PropertyId id)
        {
            if (id == null)
                return null;
            var node = id.IsAbsolute ? Root : this;
            foreach (var seg in id.Segments)
                node = seg == PropertyId.ParentSegment ? (node.Parent ?? node) : node.GetContainer(seg);
            return node;
        }

        // ---- contexts ----

        /// <summary>Attaches a context; dispose the result to remove it.</summary>
        public IDisposable AddContext(IPropertyContainerContext context)
        {
            contexts.Add(context);
            Root.ContextsChanged?.Invoke(this);
            return new ActionDisposable(() =>
            {
                if (contexts.Remove(context))
                    Root.ContextsChanged?.Invoke(this);
            });
        }

        public bool HasContextOfType<T>()
        {
            return contexts.Any(c => c is T);
        }

        public T GetContext<T>() where T : class
        {
            return contexts.OfType<T>().FirstOrDefault();
        }

        public T FirstContextOfType<T>() where T : class
        {
            return GetContext<T>();
        }

        public void ClearAllContexts()
        {
            if (contexts.Count == 0)
                return;
            contexts.Clear();
            Root.ContextsChanged?.Invoke(this);
        }

        // ---- properties ----

        /// <summary>The property <paramref name="name"/>, whatever its type, if it has been looked up or defined.</summary>
        public IProperty GetGenericProperty(string name)
        {
            lock (properties)
                return properties.TryGetValue(name, out var p) ? p : null;
        }

        /// <summary>The property of type <typeparamref name="TProp"/> named <paramref name="name"/>, created when missing.</summary>
        public TProp GetProperty<TProp>(string name, Func<PropertySetManager, string, TProp> create) where TProp : class, IProperty
        {
            if (string.IsNullOrEmpty(name))
                throw new ArgumentException("A property needs a name", nameof(name));
            TProp created;
            lock (properties)
            {
                if (properties.TryGetValue(name, out var existing))
                {
                    if (existing is TProp typed)
                        return typed;
                    throw new InvalidOperationException($"Property {AbsoluteId.Push(name)} is a {existing.GetType().Name}, not a {typeof(TProp).Name}");
                }
                created = create(this, name);
                properties.Add(name, created);
            }
            PropertyCreated?.Invoke(created);
            return created;
        }

        internal void NotifyDefinitionChanged(IProperty property, bool isDefined)
        {
            lock (definedProperties)
            {
                if (isDefined && !definedProperties.ContainsKey(property.Identifier))
                    definedProperties.Add(property.Identifier, property);
                else if (!isDefined)
                    definedProperties.Remove(property.Identifier);
            }
        }

        private static string SplitPath(PropertySetManager start, PropertyId id, out PropertySetManager container)
        {
            container = start.SearchForContainer(id.Pop());
            return id.MainId();
        }

        /// <summary>The property at <paramref name="id"/> if it has been looked up or defined.</summary>
        public IProperty FindProperty(PropertyId id)
        {
            var name = SplitPath(this, id, out var container);
            return container.GetGenericProperty(name);
        }

        /// <summary>The property at <paramref name="id"/>, whatever its type: null until some code looks it up or defines it.</summary>
        public IReadonlySetting<IProperty> SearchForGenericProperty(PropertyId id)
        {
            var name = SplitPath(this, id, out var container);
            var result = new Setting<IProperty>(container.GetGenericProperty(name));
            if (result.Value == null)
            {
                Action<IProperty> onCreated = null;
                onCreated = p =>
                {
                    if (p.Identifier != name)
                        return;
                    result.Value = p;
                    container.PropertyCreated -= onCreated;
                };
                container.PropertyCreated += onCreated;
            }
            return result;
        }

        private TProp Search<TProp>(PropertyId id, Func<PropertySetManager, string, TProp> create) where TProp : class, IProperty
        {
            var name = SplitPath(this, id, out var container);
            return container.GetProperty(name, create);
        }

        private static IDisposable DefineDynamic<T>(AProperty<T> prop, IReadonlySetting<T> source, PropertyMetadata meta)
        {
            return prop.Define(new SettingGenerator<T>(source), meta, null);
        }

        // ---- typed access ----

        /// <summary>The value of the boolean property <paramref name="name"/>; null when it has none.</summary>
        public bool? GetBoolean(string name)
        {
            var v = GetBooleanProperty(name).Current.Value;
            return v == null || v.Error != null ? (bool?)null : v.Value;
        }

        public ScalarProperty GetScalarProperty(string name) => GetProperty(name, (c, n) => new ScalarProperty(c, n));
        public BooleanProperty GetBooleanProperty(string name) => GetProperty(name, (c, n) => new BooleanProperty(c, n));
        public ColorProperty GetColorProperty(string name) => GetProperty(name, (c, n) => new ColorProperty(c, n));
        public VectorProperty GetVectorProperty(string name) => GetProperty(name, (c, n) => new VectorProperty(c, n));
        public StringProperty GetStringProperty(string name) => GetProperty(name, (c, n) => new StringProperty(c, n));
        public LinkProperty GetLinkProperty(string name) => GetProperty(name, (c, n) => new LinkProperty(c, n));
        public JsonProperty GetJsonProperty(string name) => GetProperty(name, (c, n) => new JsonProperty(c, n));
        public TransformProperty GetTransformProperty(string name) => GetProperty(name, (c, n) => new TransformProperty(c, n));

        public ScalarProperty SearchForScalarProperty(PropertyId id) => Search(id, (c, n) => new ScalarProperty(c, n));
        public BooleanProperty SearchForBooleanProperty(PropertyId id) => Search(id, (c, n) => new BooleanProperty(c, n));
        public ColorProperty SearchForColorProperty(PropertyId id) => Search(id, (c, n) => new ColorProperty(c, n));
        public VectorProperty SearchForVectorProperty(PropertyId id) => Search(id, (c, n) => new VectorProperty(c, n));
        public StringProperty SearchForStringProperty(PropertyId id) => Search(id, (c, n) => new StringProperty(c, n));
        public LinkProperty SearchForLinkProperty(PropertyId id) => Search(id, (c, n) => new LinkProperty(c, n));
        public JsonProperty SearchForJsonProperty(PropertyId id) => Search(id, (c, n) => new JsonProperty(c, n));
        public TransformProperty SearchForTransformProperty(PropertyId id) => Search(id, (c, n) => new TransformProperty(c, n));

        /// <summary>The scalar at <paramref name="id"/>, as a setting (the property object never changes once found).</summary>
        public IReadonlySetting<ScalarProperty> SearchForScalarValue(PropertyId id) => new Setting<ScalarProperty>(SearchForScalarProperty(id));
        public IReadonlySetting<TransformProperty> SearchForTransformValue(PropertyId id) => new Setting<TransformProperty>(SearchForTransformProperty(id));

        /// <summary>The property at <paramref name="id"/> only if it exists already and has that type; null otherwise.</summary>
        public LinkProperty SearchForLinkValueSimple(PropertyId id) => FindProperty(id) as LinkProperty;
        public BooleanProperty SearchForBooleanValueSimple(PropertyId id) => FindProperty(id) as BooleanProperty;

        public IDisposable DefineScalarProperty(string name, double defaultValue, ScalarPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetScalarProperty(name).Define(new ScalarGeneratorConst(defaultValue), meta, optionals);
        }

        public IDisposable DefineBooleanProperty(string name, bool defaultValue, BooleanPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetBooleanProperty(name).Define(new BooleanGeneratorConst(defaultValue), meta, optionals);
        }

        public IDisposable DefineColorProperty(string name, Color4F defaultValue, ColorPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetColorProperty(name).Define(new ColorGeneratorConst(defaultValue), meta, optionals);
        }

        public IDisposable DefineVectorProperty(string name, Float4 defaultValue, VectorPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetVectorProperty(name).Define(new VectorGeneratorConst(defaultValue), meta, optionals);
        }

        public IDisposable DefineStringProperty(string name, string defaultValue, StringPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetStringProperty(name).Define(new StringGeneratorConst(defaultValue), meta, optionals);
        }

        public IDisposable DefineLinkProperty(string name, PropertyId defaultValue, LinkPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetLinkProperty(name).Define(new LinkGeneratorConst(defaultValue ?? PropertyId.Empty), meta, optionals);
        }

        public IDisposable DefineJsonProperty(string name, JsonObject defaultValue, JsonPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetJsonProperty(name).Define(new JsonGeneratorConst(defaultValue), meta, optionals);
        }

        public IDisposable DefineTransformProperty(string name, TransformComplete defaultValue, TransformPropertyMetadata meta, GeneratorContextOptionals optionals = null)
        {
            return GetTransformProperty(name).Define(TransformSetGeneratorTranslator.ToConstGenerator(defaultValue), meta, optionals);
        }

        /// <summary>A property whose default follows a value this client computes (bounds, load status...).</summary>
        public IDisposable DefineScalarPropertyDynamic(string name, IReadonlySetting<double> source, ScalarPropertyMetadata meta) => DefineDynamic(GetScalarProperty(name), source, meta);
        public IDisposable DefineStringPropertyDynamic(string name, IReadonlySetting<string> source, StringPropertyMetadata meta) => DefineDynamic(GetStringProperty(name), source, meta);
        public IDisposable DefineJsonPropertyDynamic(string name, IReadonlySetting<JsonObject> source, JsonPropertyMetadata meta) => DefineDynamic(GetJsonProperty(name), source, meta);

        public override string ToString()
        {
            return AbsoluteId.ToString();
        }
    }
}
