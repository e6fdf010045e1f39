// Stand-in for TextMesh Pro (TMPro): text components that keep their text, size, colour and alignment.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Center = 514 }

    public abstract class TMP_Text : Graphic
    {
        string m_Text = "";
        public float fontSize = 36;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMeshPro : TMP_Text { }
}
