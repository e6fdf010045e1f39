using UnityEngine;

/// <summary>
/// Scores of the player: the last round's values live in memory, the best and total values in PlayerPrefs.
/// </summary>
public static class ScoreManager
{
    public static float LastScore;
    public static int LastKillCount;

    public static float HighScore
    {
        get { return PlayerPrefs.GetFloat("HighScore", 0f); }
        set { PlayerPrefs.SetFloat("HighScore", value); }
    }

    public static int TotalKillCount
    {
        get { return PlayerPrefs.GetInt("TotalKillCount", 0); }
        set { PlayerPrefs.SetInt("TotalKillCount", value); }
    }

    public static int HighestKillCount
    {
        get { return PlayerPrefs.GetInt("HighestKillCount", 0); }
        set { PlayerPrefs.SetInt("HighestKillCount", value); }
    }
}
