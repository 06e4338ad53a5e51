/*
 * Finds the neighbouring component of type T one step up and one step down the scene hierarchy
 * from a currently selected component. The up step is the nearest qualifying ancestor of the
 * current object. The down step uses the object under the pointer. It walks from that object
 * through its parents until it meets the current object, and returns the component enumerated just
 * before it. This lets a selection move one level up or down toward what is being pointed at.
 */
using Velletra.EngineConnector;
using UnityEngine;

public class HierarchyTraversalHelper<T> where T : MonoBehaviour
{
    public class HierarchyUpDownOptions
    {
        public T UpObject;
        public T DownObject;

        public HierarchyUpDownOptions(T upObject, T downObject)
        {
            UpObject = upObject;
            DownObject = downObject;
        }
    }

    public HierarchyUpDownOptions GetUpDownObjects(T currentObject, T basePointedObject)
    {
        // The up target depends only on currentObject. The down target also needs
        // basePointedObject, and either slot can come back null.
        return new HierarchyUpDownOptions(GetUpTraversalObject(currentObject), GetDownTraversalObject(currentObject, basePointedObject));
    }

    private T GetUpTraversalObject(T currPointerObj)
    {
        foreach (var parComp in currPointerObj.gameObject.GetComponentsInAllParents<T>())
        {
            var rt = Singletons.SessionObjectTracker().FindIdWithGameObject(parComp.gameObject);
            // An ancestor qualifies only if it is not the current object, carries neither an
            // ImportTransformIdentifier nor a RootObjectIdentifier, and has a tracked id that is
            // not the root id. Untracked objects are skipped.
            if (parComp != currPointerObj && !IsImportTransform(parComp.transform) && !IsUltraParent(parComp.transform) && rt != null && !rt.IsRootId())
                return parComp;
        }
        return null;
    }

    private T GetDownTraversalObject(T currPointerObj, T currentRaycastedObj)
    {
        // With nothing under the pointer there is no path to walk down, so there is no down
        // target.
        if (currentRaycastedObj == null)
            return null;

        T prevToCurr = null;
        foreach (var parComp in currentRaycastedObj.gameObject.GetComponentsInAllParents<T>())
        {
            // If the current object is the first component enumerated, prevToCurr is still null
            // and the loop goes on. If the current object is never met, the result is null.
            if (parComp == currPointerObj && prevToCurr != null)
                return prevToCurr;
            prevToCurr = parComp;
        }
        return null;
    }

    static bool IsImportTransform(Transform trans) => trans.GetComponent <ImportTransformIdentifier>() != null;
    static bool IsUltraParent(Transform trans) => trans.GetComponent<RootObjectIdentifier>() != null;
}
