using System;
using UnityEngine;
using Velletra.Base.Math;
using Velletra.Base.Settings;
using Velletra.Comm.Prop;
using Velletra.Comm.Prop.TransformProp;
using Velletra.Comm.Prop.VectorProp;

namespace Velletra.EngineConnector.Objects
{
    /// <summary>
    /// Read-only, local properties beside an object's transform property that give where the engine
    /// object ends up in the world ("worldPosition", "worldRotation" as Euler degrees, "worldScale"),
    /// refreshed whenever the transform property's value changes.
    /// </summary>
    public static class LiveTransformSubProperties
    {
        static VectorPropertyMetadata Meta(string name) => new VectorPropertyMetadata
        {
            Name = name,
            Category = WellKnownPropertyCategories.Transform,
            Advanced = true,
            Readonly = true,
            SyncMethod = PropertyMetadata.Types.PropertySync.LocalOnly
        };

        /// <summary>Defines the world sub-properties of <paramref name="property"/> for <paramref name="transform"/>; disposing removes them.</summary>
        public static IDisposable RegisterLiveTransformSubProperties(this TransformProperty property, Transform transform)
        {
            var container = property.Container;
            var prefix = property.Identifier == "transform" ? "world" : property.Identifier + "World";
            string posName = prefix + "Position", rotName = prefix + "Rotation", scaleName = prefix + "Scale";

            var defs = new IDisposable[]
            {
                container.DefineVectorProperty(posName, transform.position.ToFloat4(1f), Meta("World Position")),
                container.DefineVectorProperty(rotName, transform.eulerAngles.ToFloat4(), Meta("World Rotation")),
                container.DefineVectorProperty(scaleName, transform.lossyScale.ToFloat4(), Meta("World Scale")),
            };

            void Refresh()
            {
                if (transform == null)
                    return;
                Set(container, posName, transform.position.ToFloat4(1f));
                Set(container, rotName, transform.eulerAngles.ToFloat4());
                Set(container, scaleName, transform.lossyScale.ToFloat4());
            }

            // Runs after the object's own binding has moved the engine transform (it was bound first).
            void OnChanged(Maybe<TransformComplete> n, Maybe<TransformComplete> o) => Refresh();
            property.Current.ChangedEvent += OnChanged;

            return new Registration(() =>
            {
                property.Current.ChangedEvent -= OnChanged;
                for (int i = defs.Length - 1; i >= 0; i--)
                    defs[i].Dispose();
            });
        }

        static void Set(PropertySetManager container, string name, Float4 value)
        {
            container.GetVectorProperty(name).UpdateValue(WellKnownAssignmentIds.Default, WellKnownAssignmentIds.DefaultPriority, new VectorGeneratorConst(value));
        }

        sealed class Registration : IDisposable
        {
            Action onDispose;

            public Registration(Action onDispose)
            {
                this.onDispose = onDispose;
            }

            public void Dispose()
            {
                onDispose?.Invoke();
                onDispose = null;
            }
        }
    }
}
