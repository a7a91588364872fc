// Stand-in for Unity's immediate-mode GUI and the on-screen keyboard: nothing is drawn and no input arrives.
namespace UnityEngine
{
    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        public GUIStyle(GUIStyle other)
        {
            fontSize = other != null ? other.fontSize : 0;
        }

        public int fontSize { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle textField { get; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; } = new GUISkin();

        // No keyboard: the field keeps its text.
        public static string TextField(Rect position, string text, GUIStyle style) => text;
    }

    public class TouchScreenKeyboard
    {
    }
}
