/*
 * A non-generic base that lets callers set and copy component data without knowing its concrete
 * type.
 */
using Assets.Scripts;
using Velletra.Holo;
using UnityEngine;

#nullable enable
public abstract class GenericHoloComponent : MonoBehaviour
{
    public abstract void SetData(ComponentData data);
    public abstract ComponentData GetDataCopy();

}
