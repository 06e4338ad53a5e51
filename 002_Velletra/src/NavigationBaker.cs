/*
 * At start, finds each NavMeshSurface on a MeshRenderer object under root, appends it to surfaces,
 * and then builds the navigation mesh for every surface in the list.
 */
using System.Collections.Generic;
using Unity.AI.Navigation;
using UnityEngine;
using UnityEngine.XR.Interaction.Toolkit;
using UnityEngine.Rendering;

public class NavigationBaker : MonoBehaviour
{
    /// <summary>
    /// Entries set in the inspector are kept and found ones are appended after them, so a surface
    /// present in both is listed, and built, twice.
    /// </summary>
    public List<NavMeshSurface> surfaces;

    public Transform[] objectsToRotate;

    public GameObject root;

    private void Start()
    {
        foreach (MeshRenderer r in root.GetComponentsInChildren<MeshRenderer>())
        {
            NavMeshSurface navSurface = r.GetComponent<NavMeshSurface>();
            if (navSurface != null)
                surfaces.Add(navSurface);
        }

        BuildNavMesh();
    }

    private void BuildNavMesh()
    {
        foreach (NavMeshSurface surface in surfaces)
        {
            surface.BuildNavMesh();
        }
    }

}
