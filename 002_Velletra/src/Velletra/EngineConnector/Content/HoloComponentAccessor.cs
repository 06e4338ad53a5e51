using System.Collections.Generic;
using UnityEngine;
using Velletra.Base.Collections;
using Velletra.EngineConnector.Content;
using Velletra.EngineConnector.Objects;
using Velletra.Holo;

/// <summary>
/// On the root of a model built from a .holo: the Unity objects made for each holo component (by
/// component id), the objects carrying each tag, the property managers bound per component id,
/// and the document itself.
/// </summary>
public class HoloComponentAccessor : MonoBehaviour
{
    public TaggedObjectCollection IdComponents = new TaggedObjectCollection();
    public TaggedObjectCollection TaggedComponents = new TaggedObjectCollection();
    public List<Pair<string, IPropertyBoundManager>> propManagers = new List<Pair<string, IPropertyBoundManager>>();

    /// <summary>The document the model was built from.</summary>
    public HoloRoot TmpHoloRoot;
}
