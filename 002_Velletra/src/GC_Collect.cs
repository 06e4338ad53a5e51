/*
 * Frees unused Unity assets, then forces a managed garbage collection.
 */
using UnityEngine;

public class GC_Collect : MonoBehaviour
{
    public void CollectGC()
    {
        Debug.Log("Collect GC called");
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
