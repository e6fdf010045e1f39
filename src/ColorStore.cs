/*
 * Keeps the list of ColorData assets plus a separate dead color, and persists the chosen index in
 * PlayerPrefs under "SelectedColor".
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ColorStore", menuName = "SkinSystem/ColorStore")]
public class ColorStore : ScriptableObject
{
    public ColorData DeadColor;
    public ColorData[] Colors;
    int SelectedColorIndex
    {
        get => PlayerPrefs.GetInt("SelectedColor", 0);
        set => PlayerPrefs.SetInt("SelectedColor", value);
    }
    public ColorData GetSelectedColor()
    {
        int index = SelectedColorIndex;

        // An index at or past the array end (for example 5 with 3 colors) resets the stored choice
        // to 0 and returns the first color.
        if (Colors.Length > index)
        {
            return Colors[index];
        }
        else
        {
            SelectedColorIndex = 0;

            return Colors[0];
        }

    }

    /// <summary>
    /// Stores the index as given; range is checked only when it is read back.
    /// </summary>
    public void SetSelectedColorIndex(int index)
    {
        SelectedColorIndex = index;
    }

    public int GetSelectedColorIndex()
    {
        int index = SelectedColorIndex;

        if (Colors.Length > index)
        {
            return index;
        }
        else
        {
            SelectedColorIndex = 0;

            return 0;
        }
    }
}
