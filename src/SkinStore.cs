using UnityEngine;

[CreateAssetMenu(fileName = "SkinStore", menuName = "SkinSystem/SkinStore")]
public class SkinStore : ScriptableObject
{
    public SkinSettings[] skins;

    /// <summary>
    /// Same key and default as SkinStoreManager.SelectedSkinIndex; -1 means no skin.
    /// </summary>
    public int GetSelectedSkinIndex()
    {
        return PlayerPrefs.GetInt("SelectedSkinIndex", 0);
    }

    public void SetSelectedSkinIndex(int index)
    {
        PlayerPrefs.SetInt("SelectedSkinIndex", index);
    }

    /// <summary>
    /// Null when no skin is selected, the index is out of range or the skin is still locked (the
    /// default index 0 points at a skin before it is earned).
    /// </summary>
    public SkinSettings GetSelectedSkin()
    {
        int index = GetSelectedSkinIndex();
        if (skins == null || index < 0 || index >= skins.Length || !skins[index].IsConditionSatisfied())
        {
            return null;
        }
        return skins[index];
    }

    public SkinSettings GetRandomSkin()
    {
        return skins[Random.Range(0, skins.Length)];
    }
}
