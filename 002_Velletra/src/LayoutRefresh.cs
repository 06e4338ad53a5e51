/*
 * Wraps Unity's layout and canvas refresh calls as methods on an asset, so serialized events can
 * call them.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "Data/UI/Layout Refresh")]
public class LayoutRefresh : ScriptableObject
{
    public void ForceRebuildLayoutImmediate(RectTransform rect)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(rect);
    }

    public void MarkLayoutForRebuild(RectTransform rect)
    {
        LayoutRebuilder.MarkLayoutForRebuild(rect);
    }

    public void RefreshLayoutGroup(LayoutGroup group)
    {
        // Layout inputs are calculated before sizes are applied, and horizontal before vertical.
        group.CalculateLayoutInputHorizontal();
        group.CalculateLayoutInputVertical();
        group.SetLayoutHorizontal();
        group.SetLayoutVertical();
    }

    public void CanvasRefresh()
    {
        Canvas.ForceUpdateCanvases();
    }
}
