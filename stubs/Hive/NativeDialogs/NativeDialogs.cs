// Stand-in for the framework's native OS dialogs (rate prompt, share sheet): they log and record what was asked.
using UnityEngine;

namespace Hive.NativeDialogs
{
    public static class RateDialog
    {
        public static int ShownCount { get; private set; }

        public static void Show()
        {
            ShownCount++;
            Debug.Log("NativeDialogs: rate dialog shown");
        }
    }

    public static class ShareDialog
    {
        public static Texture2D LastImage { get; private set; }

        public static void Show(string text, Texture2D image)
        {
            LastImage = image;
            Debug.LogFormat("NativeDialogs: share dialog shown ({0})", text);
        }
    }
}
