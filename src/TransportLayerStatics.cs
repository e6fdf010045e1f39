using System;
using DalraVo.TransportLayer;
using UnityEngine;

// The static calls the game makes under `using DalraVo.TransportLayer.TransportLayer;`, handed on to the services
// that the SDK's TransportLayer class holds. Inside namespace DalraVo.TransportLayer the name TransportLayer means
// that namespace (CS0435), so the class is reached from here, outside it, through the using above.
internal static class TransportLayerStatics
{
    internal static IAdManager Ads => TransportLayer.AdManager;
    internal static IShareMediaManager Share => TransportLayer.ShareMediaManager;
    internal static ISocialPlatformManager SocialPlatform => TransportLayer.SocialPlatformManager;
}

namespace DalraVo.TransportLayer.TransportLayer
{
    public static class AdManager
    {
        public static bool IsBannerShown(string adUnitId) => TransportLayerStatics.Ads.IsBannerShown(adUnitId);

        public static void CreateBanner(string adUnitId, AdPosition position, BannerType type) =>
            TransportLayerStatics.Ads.CreateBanner(adUnitId, position, type);
    }

    public static class ShareMediaManager
    {
        public static void ShareOnInstagram(string title, string message, Texture2D image, InstagramShareType type) =>
            TransportLayerStatics.Share.ShareOnInstagram(title, message, image, type);
    }

    public static class SocialPlatformManager
    {
        public static bool IsAuthenticated => TransportLayerStatics.SocialPlatform.IsAuthenticated;

        public static void Authenticate(Action<bool> callback = null) => TransportLayerStatics.SocialPlatform.Authenticate(callback);

        public static void ShowLeaderboards() => TransportLayerStatics.SocialPlatform.ShowLeaderboards();

        public static void ReportScore(long score, string boardID) => TransportLayerStatics.SocialPlatform.ReportScore(score, boardID);
    }
}
