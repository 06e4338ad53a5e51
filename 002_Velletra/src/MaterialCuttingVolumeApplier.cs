/*
 * Pushes the state of up to three cutting volumes into one material whenever a shared cutter list
 * reports changes. Setup binds the material and subscribes to the list. The handler switches the
 * _CUTTINGPLANE keyword and writes the center, axes, size and border for each slot. OnDestroy
 * unsubscribes.
 */
using System.Linq;
using Velletra.Base.Settings;
using UnityEngine;

public class MaterialCuttingVolumeApplier : MonoBehaviour
{
    private Material material;
    private CrudeNotifyList<CuttingPlaneComponent> cuttingVolumesState;

    public void Setup(Material material, CrudeNotifyList<CuttingPlaneComponent> cuttingVolumesState) 
    {
        // Removes the handler from the previous list, so calling Setup again leaves a single
        // subscription.
        if (this.cuttingVolumesState != null)
        {
            this.cuttingVolumesState.ChangesOccured -= UpdateCuttingVolumesState;
        }

        this.material = material;
        this.cuttingVolumesState = cuttingVolumesState;
        
        // Nothing is written here; the material keeps its current values until the list first
        // raises ChangesOccured.
        cuttingVolumesState.ChangesOccured += UpdateCuttingVolumesState;
    }

    private void OnDestroy()
    {
        if (cuttingVolumesState != null)
        {
            cuttingVolumesState.ChangesOccured -= UpdateCuttingVolumesState;
        }
    }

    private void UpdateCuttingVolumesState()
    {
        var shaderKeywords = material.shaderKeywords.ToList();

        if (cuttingVolumesState.Count > 0)
        {
            if (!shaderKeywords.Contains("_CUTTINGPLANE"))
            {
                shaderKeywords.Add("_CUTTINGPLANE");
            }

            material.shaderKeywords = shaderKeywords.ToArray();
        }
        else
        {
            shaderKeywords.Remove("_CUTTINGPLANE");
            material.shaderKeywords = shaderKeywords.ToArray();
        }

        // Only slots 0 to 2 exist, so a fourth cutter and any after it are not sent. With one
        // cutter, slot 0 is filled and slots 1 and 2 get the empty values below.
        for (int i = 0; i < 3; i++)
        {
            if (i >= cuttingVolumesState.Count)
            {
                // An empty slot gets a w of -1 and a transparent, zero-width border.
                material.SetVector($"_CullVolCenter{i}",
                    new Vector4(0, 0, 0, -1));
                material.SetVector($"_CullVolX{i}", new Vector4(1, 0, 0, -1));
                material.SetVector($"_CullVolZ{i}", new Vector4(0, 0, 1, -1));
                material.SetVector($"_CullVolSize{i}", new Vector4(0, 0, 1, -1));
                material.SetFloat($"_CullVolBorder{i}", 0f);
                material.SetColor($"_CullVolBorderColor{i}", new Color(0, 0, 0, 0));
                continue;
            }

            var c = cuttingVolumesState[i];

            material.SetVector($"_CullVolCenter{i}", c.transform.position);
            material.SetVector($"_CullVolX{i}", c.transform.right);
            material.SetVector($"_CullVolZ{i}", c.transform.forward);
            material.SetVector($"_CullVolSize{i}", c.CuttingPlaneSize);
            material.SetFloat($"_CullVolBorder{i}", c.CuttingBorderSize);
            material.SetColor($"_CullVolBorderColor{i}", c.CuttingBorderColor);
        }
    }
}
