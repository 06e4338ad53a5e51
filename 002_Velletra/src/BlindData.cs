/*
 * Lets any GameObject carry arbitrary values under string keys. The extension methods find the
 * object's BlindData component, or add one when writing, and read or write its dictionary. Reading
 * never adds the component.
 */
using System.Collections.Generic;
using UnityEngine;


public static class BlindDataExtension
{
    public static T GetBlindData<T>(this GameObject obj, string key) where T : class
    {
        BlindData blindData = obj.GetComponent<BlindData>();

        if (blindData == null) return default;

        return blindData.GetData<T>(key);
    }

    public static void SetBlindData(this GameObject obj, string key, object o)
    {
        BlindData blindData = obj.GetComponent<BlindData>();

        if(blindData == null)
        {
            blindData = obj.AddComponent<BlindData>();
        }

        blindData.SetData(key, o);
    }
}

public class BlindData : MonoBehaviour
{
    private Dictionary<string, object> data = new Dictionary<string, object>();

    public T GetData<T>(string key) where T : class
    {
        if (data.TryGetValue(key, out object o))
        {
            // A stored value that is not a T yields null, the same as a missing key.
            return o as T;
        }
        else return default;
    }

    public void SetData(string key, object o)
    {
        // Indexer assignment overwrites an existing key rather than throwing.
        data[key] = o;
    }
}
