/*
 * Sizes this RectTransform to fit a text label. Rebuild writes the key into the label, updates it,
 * and clamps its measured size by any nonzero max width or height. It then scales the size by
 * PixelsPerUnit, adds Expand, and flags the layout for rebuild. The Key and Expand setters, Reset
 * and OnValidate all call Rebuild.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityExtensions;

[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(LocalizedLabel))]
public class TextSizeFitter : MonoBehaviour
{
    public TextLabel Label;

    [SerializeField]
    private string _key;
    
    public string Key {
        get { return _key; }
        set
        {
            // An unchanged key skips the rebuild, but the Expand setter rebuilds on every
            // assignment.
            if (_key == value) return;
            _key = value;
            Rebuild();
        }
    }

    public float PixelsPerUnit = 1;

    [SerializeField]
    private Vector2 _expand;
    public Vector2 Expand {
        get { return _expand; }
        set { _expand = value; Rebuild(); }
    }

    private RectTransform _rt;
    private RectTransform RectTransform {
        get { if (_rt == null) _rt = GetComponent<RectTransform>(); return _rt; }
    }

    void Reset()
    {
        if (Label == null) Label = GetComponent<TextLabel>();
        _expand = Vector2.zero;
        Rebuild();
    }

    void OnValidate()
    {
        Rebuild();
    }

    [ContextMenu("Rebuild")]
    protected void Rebuild()
    {
        if (Label == null) return;

        Label.Text = _key;
        // The label is updated first so that Label.Size reflects the new text when it is read
        // below.
        Label.Update();

        // Now we can get the desired width / height
        Vector2 size = Label.Size;
        if (Label.MaxWidth != 0)
        {
            size.x = Mathf.Min(Label.MaxWidth, size.x);
        }
        if (Label.MaxHeight != 0)
        {
            size.y = Mathf.Min(Label.MaxHeight, size.y);
        }
        // For example, a label size of (200, 40) with PixelsPerUnit 0.5 and Expand (10, 4) gives a
        // sizeDelta of (110, 24).
        RectTransform.sizeDelta = size * PixelsPerUnit + Expand;


        LayoutRebuilder.MarkLayoutForRebuild(RectTransform);        
    }

}
