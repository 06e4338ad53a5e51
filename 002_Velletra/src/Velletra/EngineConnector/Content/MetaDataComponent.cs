using System.Collections.Generic;
using UnityEngine;
using Velletra.Holo.HoloComponents;

/// <summary>
/// The root metadata of the .holo a model was built from.
/// </summary>
public class MetaDataComponent : MonoBehaviour
{
    public List<MetadataHoloStreamComponent.MetadataEntry> MetaData = new List<MetadataHoloStreamComponent.MetadataEntry>();
}
