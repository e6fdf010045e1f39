// Stand-in for the MoPub ad network behind the SDK's ad manager: ads load when requested (none when env ADS_FILL=0),
// showing one reports its result at once through the events.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DalraVo.TransportLayer.Services
{
    internal class MoPubAds : IAdManager
    {
        public event Action<string, AdResult> OnInterstitialShowEvent;
        public event Action<string, string, AdResult> OnRewardedVideoShowEvent;

        private readonly HashSet<string> interstitials = new HashSet<string>();
        private readonly HashSet<string> rewarded = new HashSet<string>();
        private readonly HashSet<string> banners = new HashSet<string>();

        private static bool Fill => Environment.GetEnvironmentVariable("ADS_FILL") != "0";

        public void RequestInterstitialAd(string adUnitId) => Load(interstitials, adUnitId, "interstitial");

        public bool IsInterstitialEnabled() => true;

        public bool IsInterstitialReady(string adUnitId) => interstitials.Contains(adUnitId);

        public void ShowInterstitialAd(string adUnitId)
        {
            var result = interstitials.Remove(adUnitId) ? AdResult.SHOWN : AdResult.FAILED;
            Debug.Log("Ads: interstitial " + adUnitId + " " + result);
            OnInterstitialShowEvent?.Invoke(adUnitId, result);
        }

        public void RequestRewardedVideo(string adUnitId) => Load(rewarded, adUnitId, "rewarded video");

        public bool HasRewardedVideo(string adUnitId) => rewarded.Contains(adUnitId);

        public void ShowRewardedVideo(string adUnitId, string from)
        {
            var result = rewarded.Remove(adUnitId) ? AdResult.REWARD : AdResult.FAILED;
            Debug.Log("Ads: rewarded video " + adUnitId + " for " + from + " " + result);
            OnRewardedVideoShowEvent?.Invoke(adUnitId, from, result);
        }

        public bool IsBannerShown(string adUnitId) => banners.Contains(adUnitId);

        public void CreateBanner(string adUnitId, AdPosition position, BannerType type)
        {
            if (!Fill)
                Debug.Log("Ads: no banner to show for " + adUnitId);
            else if (banners.Add(adUnitId))
                Debug.Log("Ads: banner " + adUnitId + " " + type + " shown at " + position);
        }

        private static void Load(HashSet<string> loaded, string adUnitId, string kind)
        {
            if (!Fill)
                Debug.Log("Ads: no " + kind + " to load for " + adUnitId);
            else if (loaded.Add(adUnitId))
                Debug.Log("Ads: " + kind + " " + adUnitId + " loaded");
        }
    }
}
