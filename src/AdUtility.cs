using DalraVo.TransportLayer;
using UnityEngine;

/// <summary>
/// Ad unit ids of the session, the time of the last shown ad, and the shown-ad counts reported to app tracking.
/// </summary>
public static class AdUtility
{
    /// <summary>
    /// Tags passed as "from" to ShowRewardedVideo, so each popup handles only its own results.
    /// </summary>
    public enum Rewarded { RewardedSkin, TrySkin, StartStronger }

    public static string BannerdUnitId;
    public static string InterstitalAdUnitId;
    public static string RewardedAdUnitId;

    /// <summary>
    /// Time.time of the last shown ad; MenuScreen waits minShowTime after it.
    /// </summary>
    public static float LastAdShowTime;

    public static int InterstitialAdCount
    {
        get { return PlayerPrefs.GetInt("InterstitialAdCount", 0); }
        set { PlayerPrefs.SetInt("InterstitialAdCount", value); }
    }

    public static int RewardedAdCount
    {
        get { return PlayerPrefs.GetInt("RewardedAdCount", 0); }
        set { PlayerPrefs.SetInt("RewardedAdCount", value); }
    }

    public static void HandleInterstitialAdShow(string adUnitId, AdResult result)
    {
        if (result == AdResult.FAILED)
        {
            return;
        }
        LastAdShowTime = Time.time;
        InterstitialAdCount++;
        AppTrackingAnalyticUtility.InterstitialAdCountEvent(InterstitialAdCount);
    }

    public static void HandleRewardedAdShow(string adUnitId, string from, AdResult result)
    {
        if (result == AdResult.FAILED)
        {
            return;
        }
        LastAdShowTime = Time.time;
        RewardedAdCount++;
        AppTrackingAnalyticUtility.RewardedAdCountEvent(RewardedAdCount);
    }
}
