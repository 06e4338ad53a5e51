/*
 * Keeps one lazily created data object per type on a GameObject. Get returns the first stored
 * object matching T, or creates, wires up and stores a new one. GetIfExists only looks. When the
 * GameObject is destroyed, every stored IDisposable is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class DataContainerData
{
    protected GameObject dataConainerObject;

    public void SetupForDataContainer(GameObject dataContainer)
    {
        this.dataConainerObject = dataContainer;
    }
}

public class DataContainer : MonoBehaviour
{
    private List<object> dataObjects = new List<object>();

    public T Get<T>() where T : class, new()
    {
        // OfType also matches subclasses and interface implementers, so Get of a base type can
        // return a derived instance.
        var foundData = dataObjects.OfType<T>().FirstOrDefault();
        if (foundData == null)
        {
            foundData = new T();
            // The back-reference is set before Initialize, so a type that is both can use its
            // GameObject while initializing.
            if (foundData is DataContainerData)
            {
                (foundData as DataContainerData).SetupForDataContainer(gameObject);
            }

            if (foundData is IInitializedData)
            {
                (foundData as IInitializedData).Initialize();
            }

            dataObjects.Add(foundData);
        }

        return foundData;
    }

    public T GetIfExists<T>() where T : class
    {
        return dataObjects.OfType<T>().FirstOrDefault();
    }

    private void OnDestroy()
    {
        foreach(object d in dataObjects)
        {
            (d as IDisposable)?.Dispose();
        }
    }
}
