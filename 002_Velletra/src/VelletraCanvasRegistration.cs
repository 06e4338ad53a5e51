/*
 * Keeps a static list of the canvases on GameObjects that carry this component, added in Awake and
 * removed in OnDestroy. It can filter that list down to the canvases whose plane a given ray
 * crosses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VelletraCanvasRegistration : MonoBehaviour
{
    /// <summary>
    /// Static, so one list is shared by every instance. It holds whatever GetComponent returned at
    /// Awake.
    /// </summary>
    public static List<Canvas> RegisteredCanvases = new List<Canvas>();

    public static List<Canvas> GetRelevantCanvases(Ray ray)
    {
        List<Canvas> ret = new List<Canvas>();
        foreach(Canvas c in RegisteredCanvases)
        {
            // The plane passes through the canvas position with the canvas forward vector as its
            // normal. The canvas rectangle isn't checked, so any hit on the unbounded plane
            // counts.
            Plane p = new Plane(c.transform.forward, c.transform.position);

            float enter;
            // Plane.Raycast returns false for rays parallel to the plane or hitting it behind
            // their origin. The distance in enter is unused.
            if (p.Raycast(ray, out enter))
                ret.Add(c);
        }
        return ret;
    }

    private void Awake()
    {
        RegisteredCanvases.Add(GetComponent<Canvas>());
    }

    IEnumerator Start()
    {
        yield return null;
    }

    private void OnDestroy()
    {
        RegisteredCanvases.Remove(GetComponent<Canvas>());
    }
}
