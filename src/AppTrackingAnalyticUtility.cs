/*
 * Sends named events to the app-tracking service, each with or without an integer value. A
 * first-time initialization flag is kept in PlayerPrefs as 1 or 0.
 */
using DalraVo.TransportLayer;
using UnityEngine;

/// <summary>
/// Session, ad, play and share events handed to the SDK's app tracking.
/// </summary>
public static class AppTrackingAnalyticUtility
{
    public static bool IsAppTrackingInitializedFirstTime
    {
        // A missing key, or any stored value other than 1, reads as false.
        get { return PlayerPrefs.GetInt("IsAppTrackingInitializedFirstTime", 0) == 1; }
        set { PlayerPrefs.SetInt("IsAppTrackingInitializedFirstTime", value ? 1 : 0); }
    }

    public static void AppSessionEvent() { Track("app_session"); }
    public static void TutorialCompletedEvent() { Track("tutorial_completed"); }
    public static void ShareSkinEvent() { Track("share_skin"); }
    public static void ShareVictoryEvent() { Track("share_victory"); }

    /// <summary>
    /// Counts are passed as they are; AdUtility sends the total after incrementing it, so the first
    /// shown interstitial reports 1.
    /// </summary>
    public static void InterstitialAdCountEvent(int count) { Track("interstitial_ad_count", count); }
    public static void RewardedAdCountEvent(int count) { Track("rewarded_ad_count", count); }
    public static void ActiveDayEvent(int day) { Track("active_day", day); }
    public static void AppTimeEvent(int minutes) { Track("app_time", minutes); }
    public static void TotalCompletedGameEvent(int count) { Track("total_completed_game", count); }
    public static void TotalPlayCountEvent(int count) { Track("total_play_count", count); }

    private static void Track(string name)
    {
        TransportLayer.AppTrackingManager.TrackEvent(name);
    }

    private static void Track(string name, int value)
    {
        TransportLayer.AppTrackingManager.TrackEvent(name, value);
    }
}
