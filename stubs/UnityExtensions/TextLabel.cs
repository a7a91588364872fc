// Stand-in for the text widget: holds its text and colour; Update measures the text with a fixed glyph size.
using UnityEngine;

public class TextLabel : MonoBehaviour
{
    const float GLYPH_WIDTH = 15f;
    const float GLYPH_HEIGHT = 30f;

    public string Text;
    public Color Color = Color.white;
    public float MaxWidth;
    public float MaxHeight;

    public Vector2 Size { get; private set; }

    public void Update()
    {
        if (string.IsNullOrEmpty(Text))
        {
            Size = Vector2.zero;
            return;
        }
        var lines = Text.Split('\n');
        int longest = 0;
        foreach (var l in lines) longest = Mathf.Max(longest, l.Length);
        Size = new Vector2(longest * GLYPH_WIDTH, lines.Length * GLYPH_HEIGHT);
    }
}
