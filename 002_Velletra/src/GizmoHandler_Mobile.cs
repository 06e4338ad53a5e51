/*
 * Shows one group of mobile gizmo handles at a time: move, rotate or scale. It sorts the child
 * GizmoComponentGrabber objects into lists by name and activation state. Each Show method records
 * which mode was last used, refreshes the lists, and after a short coroutine delay hides
 * everything and activates that group. AdjustVisibilityForMobile and CheckIfLastScaled use the
 * recorded mode to restore the display. The scale mode picks between two handle sets based on the
 * selected object's name.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Velletra.Base.Core;

public class GizmoHandler_Mobile : GizmoHandler
{
    /// <summary>
    /// The last mode requested is remembered so the same handles can be shown again later.
    /// </summary>
    enum LastTouched { Move, Scale, Rotate };

    List<GameObject> moveObjects = new List<GameObject>();
    List<GameObject> rotateObjects = new List<GameObject>();
    /// <summary>
    /// ipScaleObjects holds only the "Scaler" grabbers that were active at collection time, so it
    /// is a subset of nonIPscaleObjects, which holds every "Scaler".
    /// </summary>
    List<GameObject> ipScaleObjects = new List<GameObject>();
    List<GameObject> nonIPscaleObjects = new List<GameObject>();

    LastTouched lastTouched;

    void OnEnable()
    {
        // Grabbers are collected after a delay only when the lists are empty. The move tools are
        // always shown after the same delay.
        if (moveObjects.Count == 0)
        {
            Invoke(nameof(AssignObjects), 0.1f);
        }

        Invoke(nameof(ShowMoveTools), 0.1f);
    }

    public void ShowMoveTools()
    {
        lastTouched = LastTouched.Move;

        // The lists are refreshed before the delayed display, so handles found since the last call
        // are included.
        AssignObjects();

        StartCoroutine(DelayedCall(() =>
        {
            HideAll();
            foreach (var item in moveObjects)
            {
                item.SetActive(true);
                // The collider object is re-enabled explicitly, because HideAll turns it off for
                // the scale handles, which are also move objects.
                item.GetComponentInChildren<Collider>(true)?.gameObject.SetActive(true);
            }
        }));
    }

    public void ShowRotateTools()
    {
        lastTouched = LastTouched.Rotate;

        AssignObjects();

        StartCoroutine(DelayedCall(() =>
        {
            HideAll();
            foreach (var item in rotateObjects)
            {
                item.SetActive(true);
            }

        }));
    }

    public void ShowScaleTools()
    {
        lastTouched = LastTouched.Scale;

        AssignObjects();

        StartCoroutine(DelayedCall(() =>
        {
            HandleScaleIPSystem();
        }));
    }

    public void CheckIfLastScaled()
    {
        if (lastTouched == LastTouched.Scale)
        {
            // Reapplies the scale display immediately, with no delay, and only when scale was the
            // last mode used.
            HandleScaleIPSystem();
        }
    }

    private void HandleScaleIPSystem()
    {
        Debug.Log("sobject name: " + StoreMobileReference._selectedObjName);

        HideAll();
        // A selected name with at least two hyphens, such as "a-b-c", shows both scaler sets, with
        // colliders only on the ipScaleObjects. Any other name, such as "a-b", shows every scaler
        // with its collider.
        if (StoreMobileReference._selectedObjName.Count(c => c == '-') >= 2)
        {
            foreach (var item in nonIPscaleObjects)
            {
                item.SetActive(true);
                item.GetComponentInChildren<Collider>(true)?.gameObject.SetActive(false);
            }
            foreach (var item in ipScaleObjects)
            {
                item.SetActive(true);
                item.GetComponentInChildren<Collider>(true)?.gameObject.SetActive(true);
            }
        }
        else
        {
            foreach (var item in nonIPscaleObjects)
            {
                item.SetActive(true);
                item.GetComponentInChildren<Collider>(true)?.gameObject.SetActive(true);
            }
        }
    }

    private void HideAll()
    {
        foreach (var item in moveObjects)
            item.SetActive(false);

        foreach (var item in rotateObjects)
            item.SetActive(false);

        foreach (var item in ipScaleObjects)
            item.SetActive(false);

        foreach (var item in nonIPscaleObjects)
        {
            item.SetActive(false);
            // Only the scaler handles have their child collider object turned off here. The other
            // groups keep theirs.
            item.GetComponentInChildren<Collider>(true)?.gameObject.SetActive(false);
        }
    }

    private void AssignObjects()
    {
        // Collection stops once at least 6 move objects and 3 rotators are known, which keeps
        // repeated Show calls cheap.
        if (moveObjects.Count >= 6 && rotateObjects.Count >= 3) return;

        // This overload returns only active grabbers, so every active grabber becomes a move
        // object, whatever its name.
        var childrenComps = transform.GetComponentsInChildren<GizmoComponentGrabber>();

        for (int i = 0; i < childrenComps.Length; i++)
        {
            if (!moveObjects.Contains(childrenComps[i].gameObject))
            {
                moveObjects.Add(childrenComps[i].gameObject);
            }
            if (childrenComps[i].gameObject.name.Contains("Scaler"))
            {
                if (!ipScaleObjects.Contains(childrenComps[i].gameObject))
                    ipScaleObjects.Add(childrenComps[i].gameObject);
            }

        }

        // This pass includes inactive children, so hidden scalers and rotators are found as well.
        var childrenCompsWithInactives = transform.GetComponentsInChildren<GizmoComponentGrabber>(true);

        for (int i = 0; i < childrenCompsWithInactives.Length; i++)
        {
            if (childrenCompsWithInactives[i].gameObject.name.Contains("Scaler"))
            {
                if (!nonIPscaleObjects.Contains(childrenCompsWithInactives[i].gameObject))
                    nonIPscaleObjects.Add(childrenCompsWithInactives[i].gameObject);
            }

            if (childrenCompsWithInactives[i].gameObject.name.Contains("Rotator"))
            {
                if (!rotateObjects.Contains(childrenCompsWithInactives[i].gameObject))
                    rotateObjects.Add(childrenCompsWithInactives[i].gameObject);
            }
        }
    }

    public void AdjustVisibilityForMobile()
    {
        if (lastTouched == LastTouched.Move)
        {
            ShowMoveTools();
        }
        else if (lastTouched == LastTouched.Scale)
        {
            ShowScaleTools();
        }
        else if (lastTouched == LastTouched.Rotate)
        {
            ShowRotateTools();
        }
    }

    public void HideAllOnDisable()
    {
        // Hiding is delayed like the Show calls, so it runs after any display that is still
        // pending.
        StartCoroutine(DelayedCall(() =>
        {
            HideAll();
        }));
    }

    private IEnumerator DelayedCall(UnityAction action)
    {
        // Waits 0.01 seconds, which in practice defers the action to a later frame.
        yield return new WaitForSeconds(0.01f);

        action?.Invoke();
    }
}
