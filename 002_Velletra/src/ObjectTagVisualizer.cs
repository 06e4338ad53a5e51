/*
 * Attaches a billboarding tag to this object, showing either text or an image. Text, colour and
 * texture live in settings owned by this component, and the prefab bindings receive those
 * settings. This lets UpdateText and UpdateImage change a tag that is already shown without
 * rebuilding it. SetupText or SetupImage writes the values first, then instantiates the named UI
 * prefab and places it on a small world-space canvas under this transform.
 */
using Velletra.Base.Settings;
using Velletra.UI.Content;
using Velletra.UI.Content.MenuManagement;
using UnityEngine;

public class ObjectTagVisualizer : MonoBehaviour
{
    ISetting<string> text = new Setting<string>();
    ISetting<Color> color = new Setting<Color>();
    ISetting<Texture> texture = new Setting<Texture>();

    public GameObject MenuObject { get; set; }

    public void SetupText(string t, Color c)
    {
        UpdateText(t, c);
        GameObject newTag = Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Object Tag Text"));
        newTag.GetComponentInChildren<ObjectTagTextBindings>().Setup(text, color);
        SetupTag(newTag);
    }

    public void UpdateText(string t, Color c)
    {
        text.Value = t;
        color.Value = c;
    }

    public void SetupImage(Texture tex)
    {
        UpdateImage(tex);
        GameObject newTag = Instantiate(Singletons.UiPrefabLookup().GetUiPrefabByName("Object Tag Image"));
        newTag.GetComponentInChildren<ObjectTagImageBindings>().Setup(texture);
        SetupTag(newTag);
    }

    public void UpdateImage(Texture tex)
    {
        texture.Value = tex;
    }

    void SetupTag(GameObject prefab)
    {
        var menu = VelletraCanvasHelper.CreateWorldSpaceCanvas("TagCanvas", VelletraCanvasHelper.MenuLevel.Base,
            transform);
        menu.gameObject.AddComponent<BillboardAllDirections>();
        // A factor of 0.003 shrinks canvas units to world size; for example, a 100-unit-wide
        // element becomes 0.3 world units.
        menu.transform.localScale = Vector3.one * 0.003f;
        // MenuObject holds the canvas, not the tag. Each setup call creates a new canvas and
        // overwrites this reference.
        MenuObject = menu.gameObject;
        prefab.transform.SetParent(menu.transform);
        prefab.transform.localPosition = Vector3.zero;
        prefab.transform.localRotation = Quaternion.identity;
        prefab.transform.localScale = Vector3.one;
        // Deferred by one frame on the main thread. It then moves the whole canvas hierarchy, tag
        // included, onto the Default layer.
        Singletons.Scheduler().ExecInMainThreadAfterFrames(1, () =>
        {
            MenuBindings.LayerHelper.SetLayerRecursively(menu.transform, Layers.Default);
        }, "SetupTag");
    }
}
