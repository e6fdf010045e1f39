// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI.Label keeps its texts for the screen print.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        // Texts passed to GUI.Label during the last OnGUI phase.
        public static List<string> Labels = new List<string>();

        // Called by the frame loop before the OnGUI phase.
        internal static void BeginFrame() { Labels.Clear(); }

        public static void Label(Rect position, string text) { Labels.Add(text); }
        public static void Label(Rect position, string text, GUIStyle style) { Labels.Add(text); }
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }
}
