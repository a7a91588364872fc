/*
 * A layout group that drives only its children's width. Each laid-out child is stretched from the
 * left edge to the group's own width, and its scale is reset to one. Vertical layout does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class WidthFitter : LayoutGroup
{

    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

    }
    public override void CalculateLayoutInputVertical()
    {
    }
    public override void SetLayoutHorizontal()
    {
        var sizeX = rectTransform.rect.size.x;
        for (int i = 0; i < rectChildren.Count; i++)        
            SetChildWidth(rectChildren[i], sizeX);        
    }
    public override void SetLayoutVertical()
    {
    }

    private void SetChildWidth(RectTransform t, float width)
    {
        if (t == null)
            return;
        // Only width is registered as driven by this group, so the child keeps control of its
        // height.
        m_Tracker.Add(this, t, DrivenTransformProperties.SizeDeltaX);
        t.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0, width);

        t.localScale = Vector3.one;
    }
}
