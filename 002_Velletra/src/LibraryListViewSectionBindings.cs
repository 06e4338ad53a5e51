/*
 * Sets up one cell of a library list row, showing either text or a texture. The display that is
 * not used is destroyed. If a column dimension handler exists among the parents, the cell's
 * minimum width follows its layout dimension scaled by the width factor given to Setup.
 */
using Velletra.Base.Settings;
using Velletra.UI;
using Velletra.UI.Content;
using UnityEngine;
using UnityEngine.UI;

public class LibraryListViewSectionBindings : MenuBindingsAttachment
{
    [SerializeField] private GameObject textDisplay;
    [SerializeField] private GameObject imageDisplay;
    
    private float targetWidth;
    private Rect headerParent;
    
    private Setting<bool> detailsPanel;
    
    public void Setup(IReadonlySetting<string> headerName, float width, IReadonlySetting<Texture> tex = null)
    {
        strings["Text"] = headerName;
        targetWidth = width;

        // The result is null when no parent handler exists; the width is then never adjusted.
        var hook = GetComponentInParent<ListViewColumnDimensionHandler>()?.LayoutDimension?.Bind(HandleColumnWidths);
        if (hook != null)
            hook.DisposeOnDestroy(this);

        // When a texture is given, the text display is destroyed and the image follows each
        // texture change until this object is destroyed.
        if (tex != null)
        {
            Destroy(textDisplay);
            
            tex.Bind(t =>
            {
                imageDisplay.GetComponent<RawImage>().texture = t;
            }).DisposeOnDestroy(this);
        }
        else
        {
            Destroy(imageDisplay);
        }
    }

    private void HandleColumnWidths(float newValue, float oldValue)
    {
        // With a dimension of 100 and a factor of 1.5, the minimum width becomes 150.
        GetComponent<LayoutElement>().minWidth = newValue * targetWidth;
    }

}
