/*
 * Groups an object's meshes by material and merges each group into combined meshes under a
 * separate, initially inactive parent. SetUpOptimization must run first. It gives every non-null
 * material a list in combines and files each mesh object under its renderer's first shared
 * material. It then creates the optimized parent, which copies the source's transform values and
 * passes the source to a TransformCopierScript. CreateObjectsFromCombinedMeshes is called per
 * material. It splits that material's parts into solid surfaces and the rest, builds one combined
 * object for each non-empty set, and removes the material from combines.
 */
using System.Collections.Generic;
using Assets.Scripts;
using Velletra.Base.Core;
using UnityEngine;
using UnityEngine.Rendering;
using Velletra.EngineConnector;

public class ObjectMeshCombiner : MonoBehaviour
{
    Dictionary<Material, List<GameObject>> combines = new Dictionary<Material, List<GameObject>>();

    private GameObject optimizedObjectParent;


    public Dictionary<Material, List<GameObject>> Combines => combines;
    public GameObject OptimizedObjectParent => optimizedObjectParent;

    public void SetUpOptimization(GameObject objToOptimize)
    {
        // Clearing first means a second call drops the lists built for any earlier object.
        combines.Clear();

        if (objToOptimize == null)
        {
            DebugOutput.Error("Object to optimize is null");
            return;
        }

        // Every non-null material in every slot gets a key, but meshes are filed only under the
        // first one. Keys for other slots keep empty lists, so processing them creates nothing and
        // just removes the key.
        foreach (Renderer renderer in objToOptimize.GetComponentsInChildren<Renderer>())
        {
            foreach (Material material in renderer.sharedMaterials)
            {
                if (material != null)
                {
                    if (!combines.MatInDictionary(material))
                    {
                        combines[material] = new List<GameObject>();
                    }
                }
            }
        }

        foreach (MeshFilter meshFilter in objToOptimize.GetComponentsInChildren<MeshFilter>())
        {
            if (meshFilter.mesh == null)
            {
                continue;
            }
            if (meshFilter.GetComponent<Renderer>() == null)
            {
                continue;
            }

            Renderer goRenderer = meshFilter.GetComponent<Renderer>();

            if (goRenderer.sharedMaterials != null)
            {
                combines.GetMatFromDictionary(goRenderer.sharedMaterial).Add(meshFilter.gameObject);
            }
        }

        // The name comes from the grandparent of objToOptimize, so that object needs both a parent
        // and a grandparent.
        optimizedObjectParent = new GameObject($"{objToOptimize.transform.parent.parent.name} [OPTIMIZED]");

        optimizedObjectParent.AddComponent<TransformCopierScript>();
        TransformCopierScript transCopier = optimizedObjectParent.GetComponent<TransformCopierScript>();

        transCopier.SetupSources(objToOptimize);

        optimizedObjectParent.transform.localPosition = objToOptimize.transform.localPosition;
        optimizedObjectParent.transform.localRotation = objToOptimize.transform.localRotation;
        optimizedObjectParent.transform.localScale = objToOptimize.transform.localScale;

        // Left inactive, so the combined parts stay hidden until something else activates this
        // parent.
        optimizedObjectParent.SetActive(false);
    }

    public void CreateObjectsFromCombinedMeshes(Material m, GameObject objToOptimize)
    {
        List<CombineInstance> solidSurfaces = new List<CombineInstance>();
        List<CombineInstance> otherMeshes = new List<CombineInstance>();

        // The dictionary indexer throws if m has no entry, as happens after an earlier call for
        // the same material has removed it.
        foreach (GameObject part in combines[m])
        {
            CombineInstance c = new CombineInstance();
            c.mesh = part.GetComponent<MeshFilter>().mesh;
            // Maps each part's vertices into objToOptimize's local space. This matches the
            // combined objects, which sit at an identity transform under a parent given the
            // source's local transform.
            c.transform = objToOptimize.transform.worldToLocalMatrix * part.transform.localToWorldMatrix;
            // Parts with a SolidSurface component are merged separately, so only they get the grid
            // shader setup.
            if (part.GetComponent<SolidSurface>() != null)
            {
                solidSurfaces.Add(c);
            }
            else
            {
                otherMeshes.Add(c);
            }
        }

        //combine the mesh
        CreateCombinedPart(solidSurfaces, m, true);
        CreateCombinedPart(otherMeshes, m, false);

        // Removing the key marks this material as done, so the keys left in Combines are the
        // materials still to process.
        combines.Remove(m);
    }

    void CreateCombinedPart(List<CombineInstance> validCombineList, Material m, bool includeGridShader)
    {
        // An empty set makes no object. A material whose parts are all solid, or all non-solid,
        // therefore yields a single combined object.
        if (validCombineList.Count == 0)
        {
            //will happen when it gets all parts that are separate from the mesh, and thus does not need to be combined
            return;
        }

        // An identity local transform under the optimized parent, the space the combine matrices
        // were built for.
        GameObject combinedPart = new GameObject(m.name)
        {
            transform =
            {
                parent = optimizedObjectParent.transform,
                localPosition = Vector3.zero,
                localRotation = Quaternion.identity,
                localScale = Vector3.one
            }
        };

        MeshFilter f = combinedPart.AddComponent<MeshFilter>();
        // CombineMeshes with default arguments merges every instance into one submesh with its
        // matrix applied. The new mesh keeps Unity's default 16-bit index format, which holds at
        // most 65535 vertices.
        f.mesh.CombineMeshes(validCombineList.ToArray());
        MeshRenderer rend = combinedPart.AddComponent<MeshRenderer>();

        // Non-solid parts just take the material. Solid parts instead pass it to
        // OptimizedPartGridShower along with whether the user has enabled the grid.
        if (!includeGridShader)
        {
            rend.sharedMaterial = m;
            return;
            
        }

        OptimizedPartGridShower gridShower = rend.gameObject.AddComponent<OptimizedPartGridShower>();
        gridShower.Setup(Singletons.GlobalDataContainer().Get<GridBehaviorData>().GridEnabledByUser, m);
    }
}
