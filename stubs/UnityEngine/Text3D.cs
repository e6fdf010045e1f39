// Stand-in for Unity's fonts and 3D text (UnityEngine): Font measures glyphs by a plain width rule; TextMesh holds its values.
using System;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct CharacterInfo
    {
        public int index;
        public int size;
        public FontStyle style;
        public int advance { get; set; }
    }

    public class Font : Object
    {
        Material mat;

        public Font() : this("Arial") { }
        public Font(string name) { this.name = name; }

        public int fontSize { get; set; } = 14;
        public Material material
        {
            get { return mat ?? (mat = new Material((Shader)null) { name = "Font Material" }); }
            set { mat = value; }
        }

        /// <summary>
        /// Unity renders the requested glyphs into the font texture and GetCharacterInfo returns
        /// false for a glyph not yet there; here this body does nothing, and GetCharacterInfo below
        /// returns true and fills info for every character.
        /// </summary>
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }

        public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }

        // Advance in pixels: 0.6 of the size; 0.3 for narrow glyphs, 0.9 for wide ones. Size 0 is the font's own size.
        public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
        {
            if (size <= 0) size = fontSize;
            float w = "iljI.,:;'!| ".IndexOf(ch) >= 0 ? 0.3f : "mwMW".IndexOf(ch) >= 0 ? 0.9f : 0.6f;
            info = new CharacterInfo { index = ch, size = size, style = style, advance = (int)Math.Round(size * w) };
            return true;
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
