using UnityEngine;

/// <summary>
/// Measures text in a TextMesh's font in world units: glyph advance times characterSize * 0.1.
/// </summary>
public class TextSize
{
    private TextMesh textMesh;

    public TextSize(TextMesh textMesh)
    {
        this.textMesh = textMesh;
    }

    /// <summary>
    /// Cuts characters off the end until the text fits maxWidth.
    /// </summary>
    public string Truncate(string text, float maxWidth)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }
        Font font = textMesh.font;
        if (font != null)
        {
            font.RequestCharactersInTexture(text, textMesh.fontSize, textMesh.fontStyle);
        }
        float width = 0;
        for (int i = 0; i < text.Length; i++)
        {
            width += CharacterWidth(font, text[i]);
            if (width > maxWidth)
            {
                return text.Substring(0, i);
            }
        }
        return text;
    }

    private float CharacterWidth(Font font, char c)
    {
        CharacterInfo info;
        float advance = textMesh.fontSize * 0.6f;
        if (font != null && font.GetCharacterInfo(c, out info, textMesh.fontSize, textMesh.fontStyle))
        {
            advance = info.advance;
        }
        return advance * textMesh.characterSize * 0.1f;
    }
}
