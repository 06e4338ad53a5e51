/*
 * Turns a horizontal and vertical alignment choice, plus optional stretching on each axis, into
 * anchor and pivot values on a UI RectTransform. Each enum value maps to 0, 0.5 or 1 on its axis,
 * and a stretched axis gets anchors spanning the whole parent.
 */
using UnityEngine;

public enum VerticalAlignment
{
    Bottom, Center, Top
}

public enum HorizontalAlignment
{
    Left, Center, Right
}

public class AlignmentData
{
    public bool StretchVert = false;
    public bool StretchHoriz = false;
    public HorizontalAlignment AlignHorizontal = HorizontalAlignment.Center;
    public VerticalAlignment AlignVertical = VerticalAlignment.Center;

    public AlignmentData() { }

    public AlignmentData(HorizontalAlignment h, VerticalAlignment v, bool forceStretchHoriz, bool forceStretchVert)
    {
        AlignHorizontal = h;
        AlignVertical = v;
        StretchVert = forceStretchVert;
        StretchHoriz = forceStretchHoriz;
    }
    
    public void SetAnchorAndPivot(RectTransform rectTrans)
    {
        Vector2 anchor = new Vector2(.5f, .5f);

        if (AlignVertical == VerticalAlignment.Top)
            anchor.y = 1;
        if (AlignVertical == VerticalAlignment.Bottom)
            anchor.y = 0;

        if (AlignHorizontal == HorizontalAlignment.Left)
            anchor.x = 0;
        if (AlignHorizontal == HorizontalAlignment.Right)
            anchor.x = 1;

        // Both copies are taken before the stretch steps change anchor, so the pivot stays on the
        // aligned edge even on a stretched axis; Left, Top with StretchHoriz gives anchorMin
        // (0,1), anchorMax (1,1), pivot (0,1).
        Vector2 anchorMax = anchor;
        Vector2 pivot = anchor;

        if (StretchHoriz)
        {
            // Zeroing this size component makes the rect exactly fill the span between the
            // stretched anchors.
            rectTrans.sizeDelta = new Vector2(0, rectTrans.sizeDelta.y);
            anchor.x = 0;
            anchorMax.x = 1;
        }
        if (StretchVert)
        {
            rectTrans.sizeDelta = new Vector2(rectTrans.sizeDelta.x, 0);
            anchor.y = 0;
            anchorMax.y = 1;
        }

        rectTrans.anchorMax = anchorMax;
        rectTrans.anchorMin = anchor;
        rectTrans.pivot = pivot;
    }
}
