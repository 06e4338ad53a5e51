/*
 * Sets up a library column header with a fixed title. While a column dimension handler exists
 * among the parents, its layout dimension sets the header's width.
 */
using Velletra.Base.Settings;
using Velletra.UI;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.UI;

public class LibraryMenuColumnHeaderBindings : MenuBindingsAttachment
{
    private float targetWidth;
    
    public void Setup(string headerName, float width)
    {
        strings["Title"] = new Setting<string>(headerName);
        targetWidth = width;

        var hook = GetComponentInParent<ListViewColumnDimensionHandler>()?.LayoutDimension?.Bind(HandleColumnWidths);
        if (hook != null)
            hook.DisposeOnDestroy(this);
    }

    private void HandleColumnWidths(float newValue, float oldValue)
    {
        // The minimum width scales with the dimension (for example 100 × 2 = 200), while the rect
        // width below is set to the raw factor and keeps its current height.
        GetComponent<LayoutElement>().minWidth = newValue * targetWidth;

        var r = GetComponent<RectTransform>().rect;
        r.width = targetWidth;
        GetComponent<RectTransform>().sizeDelta = new Vector2(r.width, r.height);
    }

    public void Sort()
    {
        
    }
}
