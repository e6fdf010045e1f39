/*
 * Shows the ellipsis object whenever the text's preferred width exceeds the width of this object's
 * RectTransform, checking once per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextOverflowEllipsis : MonoBehaviour
{
    public Text text;
    public GameObject ellipsis;

    private RectTransform parentRect;
    private float textWidth;
    private float parentWidth;
    private string textStr = string.Empty;

    private void Start()
    {
        parentRect = GetComponent<RectTransform>();
    }

    private void Update()
    {
        // Recomputes only when the string or the parent width has changed; CheckTextWidth stores
        // the width compared here.
        if (text.text != textStr || !Mathf.Approximately(parentRect.rect.width, parentWidth))
        {
            CheckTextWidth();
            textStr = text.text;
        }
    }

    private void CheckTextWidth()
    {
        textWidth = LayoutUtility.GetPreferredWidth(text.rectTransform);
        parentWidth = parentRect.rect.width;
        ellipsis.SetActive(textWidth > parentWidth);
    }
}
