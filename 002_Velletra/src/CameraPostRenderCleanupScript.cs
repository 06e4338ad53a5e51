/*
 * Defers GameObject destruction with two lists that swap on each flush, so an object queued before
 * one render survives it and is destroyed at the flush after the following render.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraPostRenderCleanupScript : MonoBehaviour
{
    private List<GameObject> toDestroyFrontOb = new List<GameObject>();
    private List<GameObject> toDestroyNextOb = new List<GameObject>();

    void OnPostRender()
    {
        FlushNow();
    }

    /// <summary>
    /// Destroys the front list, then swaps; calling it outside OnPostRender also advances the
    /// cycle.
    /// </summary>
    public void FlushNow()
    {
        foreach(var f in toDestroyFrontOb)
        {
            Destroy(f);
        }
        toDestroyFrontOb.Clear();

        var t = toDestroyNextOb;
        var t2 = toDestroyFrontOb;
        toDestroyFrontOb = t;
        toDestroyNextOb = t2;
    }

    public void DestroyAfterNextRender(GameObject l)
    {
        toDestroyNextOb.Add(l);
    }
    
}
