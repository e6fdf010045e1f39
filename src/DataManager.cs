/*
 * Keeps play counters and one-time flags in PlayerPrefs under fixed keys. Every getter reads the
 * stored value on each call, and every setter writes it at once. Missing keys read as 0 or false.
 */
using UnityEngine;

/// <summary>
/// Play counters and one-time flags, kept in PlayerPrefs.
/// </summary>
public static class DataManager
{
    public static int TotalPlayCount
    {
        get { return PlayerPrefs.GetInt("TotalPlayCount", 0); }
        set { PlayerPrefs.SetInt("TotalPlayCount", value); }
    }

    public static int TotalCompletedGameCount
    {
        get { return PlayerPrefs.GetInt("TotalCompletedGameCount", 0); }
        set { PlayerPrefs.SetInt("TotalCompletedGameCount", value); }
    }

    /// <summary>
    /// PlayerPrefs has no long, so the value is stored as a string; 0 means not set yet.
    /// </summary>
    public static long FirstOpenedDateAsMilliseconds
    {
        get
        {
            long value;
            // A missing key gives "0", and text that is not a valid long also reads as 0.
            return long.TryParse(PlayerPrefs.GetString("FirstOpenedDate", "0"), out value) ? value : 0;
        }
        set { PlayerPrefs.SetString("FirstOpenedDate", value.ToString()); }
    }

    public static bool NotificationInitializedFirstTime
    {
        get { return GetBool("NotificationInitializedFirstTime"); }
        set { SetBool("NotificationInitializedFirstTime", value); }
    }

    public static bool RateShowed
    {
        get { return GetBool("RateShowed"); }
        set { SetBool("RateShowed", value); }
    }

    public static bool TutorialFinishedFirstTime
    {
        get { return GetBool("TutorialFinishedFirstTime"); }
        set { SetBool("TutorialFinishedFirstTime", value); }
    }

    public static bool GetBool(string key)
    {
        // Flags are stored as 1 or 0, so any stored value other than 1 reads as false.
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        PlayerPrefs.SetInt(key, value ? 1 : 0);
    }
}
