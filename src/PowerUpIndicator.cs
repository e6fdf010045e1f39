/*
 * An edge marker placed by setting both anchors to one viewport point. Visibility is a CanvasGroup
 * alpha of 1 or 0, cached in Visible and reset to hidden on enable.
 */
using UnityEngine;

public class PowerUpIndicator : MonoBehaviour
{
    public CanvasGroup CanvasGroup;
    public RectTransform BackgroundImage;
    private RectTransform _rectTransform;
    private bool _visible;

    public bool Visible { get { return _visible; } }

    private void Awake()
    {
        _rectTransform = (RectTransform)transform;
    }

    private void OnEnable()
    {
        SetVisibility(false);
    }

    public void SetVisibility(bool show)
    {
        _visible = show;
        CanvasGroup.alpha = show ? 1 : 0;
    }

    public void SetAnchor(Vector2 anchor)
    {
        _rectTransform.anchorMax = anchor;
        _rectTransform.anchorMin = anchor;

        // The rotation angle comes from the viewport center and the anchor.
        BackgroundImage.eulerAngles = new Vector3(0, 0, GameMath.AngleOfPoints(new Vector2(0.5f, 0.5f), anchor));
    }
}
