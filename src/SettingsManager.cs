/*
 * Keeps the vibration flag in PlayerPrefs under the key Vibration, so it survives restarts; an
 * unset key reads as 0.
 */
using UnityEngine;

public static class SettingsManager
{
    /// <summary>
    /// 0 = vibration on, 1 = off.
    /// </summary>
    public static int Vibration
    {
        get { return PlayerPrefs.GetInt("Vibration", 0); }
        set { PlayerPrefs.SetInt("Vibration", value); }
    }
}
