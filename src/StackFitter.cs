using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class StackFitter : LayoutGroup
{
    public RectTransform Background;
    public bool Vertical = true;
    public bool Invert = true;

    [SerializeField]
    private int _spacing = 0;

    public int Spacing {
        get { return _spacing; }
        set { SetProperty(ref _spacing, value); }
    }

    void UpdateContentSize()
    {
        if (Background == null) return;

        float childrenHeight = 0;

        for (int i = 0; i < rectChildren.Count; i++)
        {
            childrenHeight += rectChildren[i].rect.size.y;
        }

        this.Background.sizeDelta = new Vector2(Background.sizeDelta.x, childrenHeight + rectTransform.rect.height);
    }


    public override void CalculateLayoutInputHorizontal()
    {
        base.CalculateLayoutInputHorizontal();

    }
    public override void CalculateLayoutInputVertical()
    { 
            
    }
    public override void SetLayoutHorizontal()
    {
        if (!Vertical)
        {
            SetCellsAlongAxis(0);
        }
        else
        {
            SetCellsToCenter(0);
        }

    }
    public override void SetLayoutVertical()
    {
        if (Vertical)
        {
            SetCellsAlongAxis(1);
        }
        else
        {
            SetCellsToCenter(1);
        }

        UpdateContentSize();
    }

    void SetCellsAlongAxis(int axis)
    { 
        // Offset along the selected axis
        float current = 0f;
        for (int i = 0; i < rectChildren.Count; i++)
        {
            float size = axis == 0 ? rectChildren[i].rect.size.x : rectChildren[i].rect.size.y;
            if (Invert) current -= size;
            SetChildPosAxis(rectChildren[i], axis, current, size);

            float offset = Invert ? _spacing : (size + _spacing);
            if (Invert) offset = -offset;
            current += offset;

            rectChildren[i].localScale = Vector3.one;
        }
    }

    void SetCellsToCenter(int axis)
    {
        float space = axis == 0 ? rectTransform.rect.size.x : rectTransform.rect.size.y;
        
        for (int i = 0; i < rectChildren.Count; i++)
        {
            SetChildPosAxis(rectChildren[i], axis, 0, space);            
        }
    }

    protected void SetChildPosAxis(RectTransform t, int axis, float pos, float size)
    {
        if (t == null)
            return;


        DrivenTransformProperties dr =  Vertical ? DrivenTransformProperties.SizeDeltaX : DrivenTransformProperties.SizeDeltaY;
        m_Tracker.Add(this, t,
            dr |
            DrivenTransformProperties.Anchors |
            DrivenTransformProperties.AnchoredPosition |
            DrivenTransformProperties.Rotation);


        t.SetInsetAndSizeFromParentEdge(axis == 0 ? RectTransform.Edge.Left : RectTransform.Edge.Top, pos, size);

        t.localScale = Vector3.one;
    }

}
