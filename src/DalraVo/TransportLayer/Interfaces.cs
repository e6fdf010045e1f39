/*
 * Contracts for the SDK's services, which TransportLayer creates on first use and hands out
 * through static properties. Ad results arrive through events, not return values. Social sign-in
 * reports through an optional callback, and app tracking raises OnInitialized once Initialize
 * completes.
 */
using System;
using UnityEngine;

namespace DalraVo.TransportLayer
{
    public interface IAdManager
    {
        event Action<string, AdResult> OnInterstitialShowEvent;
        /// <summary>
        /// The second string is the "from" tag given to ShowRewardedVideo, so each listener can
        /// pick out the results of its own requests.
        /// </summary>
        event Action<string, string, AdResult> OnRewardedVideoShowEvent;
        void RequestInterstitialAd(string adUnitId);
        bool IsInterstitialEnabled();
        bool IsInterstitialReady(string adUnitId);
        void ShowInterstitialAd(string adUnitId);
        void RequestRewardedVideo(string adUnitId);
        bool HasRewardedVideo(string adUnitId);
        void ShowRewardedVideo(string adUnitId, string from);
        bool IsBannerShown(string adUnitId);
        void CreateBanner(string adUnitId, AdPosition position, BannerType type);
    }

    public interface IAnalyticsManager
    {
        void SendEvent(string name);
        void SendEvent(string name, float value);
        void LogDesignEvent(string eventId);
        void LogDesignEvent(string eventId, float value);
        void SetCustomDimension(string dimension, string value);
    }

    public interface IAppTrackingManager
    {
        event Action OnInitialized;
        void Initialize();
        void TrackEvent(string name);
        void TrackEvent(string name, int value);
    }

    public interface INotificationManager
    {
        bool IsInitialized();
        void Initialize();
    }

    public interface IShareMediaManager
    {
        void ShareOnInstagram(string title, string message, Texture2D image, InstagramShareType type);
    }

    public interface IRatingSystem
    {
        void Rate();
    }

    public interface ISocialPlatformManager
    {
        bool IsAuthenticated { get; }
        void Authenticate(Action<bool> callback = null);
        void ShowLeaderboards();
        void ReportScore(long score, string boardID);
        void Initialize(bool logEnabled = false);
        void OnApplicationPause(bool paused);
    }
}
