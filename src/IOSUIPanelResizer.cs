using UnityEngine;

/// <summary>
/// Manager class for ios safe zone
/// </summary>
public class IOSUIPanelResizer : MonoBehaviour
{
    /// <summary>
    /// Panel object of this manager
    /// </summary>
    public RectTransform panel;

    /// <summary>
    /// Should resize width
    /// </summary>
    public bool ResizeWidth = true;

    /// <summary>
    /// Should resize height
    /// </summary>
    public bool ResizeHeight = true;

    /// <summary>
    /// Starts as an empty rect so the first real area always differs from it.
    /// </summary>
    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    /// <summary>
    /// Applies the safe area whenever it differs from the last one applied
    /// </summary>
    void Update()
    {
        Rect safeArea = GetSafeAreaForIOS();
        if (safeArea != lastSafeArea)
        {
            ApplySafeArea(safeArea);
        }
    }

    /// <summary>
    /// Returns safe zone of ios
    /// </summary>
    /// <returns></returns>
    Rect GetSafeAreaForIOS()
    {
        // Returns the full screen with no inset, so applying it anchors the panel to the whole
        // screen.
        float safeAreaX = 0;
        float safeAreaY = 0;
        float safeAreaWidth = Screen.width;
        float safeAreaHeight = Screen.height;
        return new Rect(safeAreaX, safeAreaY, safeAreaWidth, safeAreaHeight);
    }

    /// <summary>
    /// Applies given safe area value
    /// </summary>
    /// <param name="area"></param>
    void ApplySafeArea(Rect area)
    {
        // Pixel coordinates are converted to 0–1 anchors; for example x = 44 on a 1125-wide screen
        // gives 0.039.
        Vector2 min = area.position;
        Vector2 max = area.position + area.size;

        if (ResizeWidth)
        {
            min.x /= Screen.width;
            max.x /= Screen.width;
        }
        else
        {
            // Without resizing on this axis the panel stretches across the full parent.
            min.x = 0;
            max.x = 1;
        }
        if (ResizeHeight)
        {
            min.y /= Screen.height;
            max.y /= Screen.height;
        }
        else
        {
            min.y = 0;
            max.y = 1;
        }
        panel.anchorMin = min;
        panel.anchorMax = max;
        lastSafeArea = area;
    }
}
