using UnityEngine;

/// <summary>
/// One skin of the shop: what unlocks it and how far the player has come. The open state is kept in
/// PlayerPrefs under the skin's Name.
/// </summary>
[CreateAssetMenu(fileName = "SkinSettings", menuName = "SkinSystem/SkinSettings")]
public class SkinSettings : ScriptableObject
{
    public SkinData SkinData = new SkinData();
    public string Name;
    public SkinType SkinType;
    public SkinCondition SkinCondition;
    public SkinPlatform SkinPlatform;
    public int Limit = 1;
    public float WatchAgainHourLimit = 1;

    public bool Opened
    {
        get { return PlayerPrefs.GetInt("SkinOpened" + Name, 0) == 1; }
        private set { PlayerPrefs.SetInt("SkinOpened" + Name, value ? 1 : 0); }
    }

    /// <summary>
    /// A skin opened for the first time is queued for the congrats screen.
    /// </summary>
    public void SetOpenStatus(bool open)
    {
        bool wasOpened = Opened;
        Opened = open;
        if (open && !wasOpened && SkinStoreManager.Instance != null)
        {
            SkinStoreManager.Instance.AddSkinToQueue(this);
        }
    }

    /// <summary>
    /// Platform skins open only through their page, so their condition is met only once opened.
    /// </summary>
    public bool IsConditionSatisfied()
    {
        return Opened || (SkinType != SkinType.Platform && GetScoreByCondition() >= Limit);
    }

    public int GetScoreByCondition()
    {
        if (SkinType == SkinType.Platform)
        {
            return 0;
        }
        switch (SkinCondition)
        {
            case SkinCondition.Kill: return ScoreManager.HighestKillCount;
            case SkinCondition.TotalKill: return ScoreManager.TotalKillCount;
            case SkinCondition.HighScore: return (int)ScoreManager.HighScore;
            case SkinCondition.PlayXTimes: return DataManager.TotalPlayCount;
            case SkinCondition.DailyPlay: return SkinStoreManager.ConsecutiveDailyPlay;
            // The daily count starts at 1, so it passes 1 once a later day was played.
            case SkinCondition.ComeBackTomorrow: return SkinStoreManager.ConsecutiveDailyPlay - 1;
            // The key RewardedSkinPopup counts watched videos under.
            case SkinCondition.WatchAd: return PlayerPrefs.GetInt("RewardedSkinCounter" + Name, 0);
            case SkinCondition.StartStronger: return StartStrongerController.StartStrongerCount;
        }
        return 0;
    }
}
