using DalraVo.TransportLayer.Models;
using DalraVo.TransportLayer.Services;
using UnityEngine;

namespace DalraVo.TransportLayer
{
    // The SDK's object in the scene: holds the services, starts them and tells them of app pauses.
    // Services are made on first use or in Awake, whichever comes first, so Awake order does not matter.
    public class TransportLayer : MonoBehaviour
    {
        private static MoPubAdManagerConfig adConfig;
        private static IAdManager adManager;
        private static IAnalyticsManager analytics;
        private static IAppTrackingManager appTracking;
        private static INotificationManager notifications;
        private static IShareMediaManager shareMedia;
        private static IRatingSystem rating;
        private static ISocialPlatformManager socialPlatform;

        public static TransportLayer Instance { get; private set; }

        // Loaded from the data file Resources/AdUnits.json unless set before.
        public static MoPubAdManagerConfig MoPubAdManagerConfig
        {
            get
            {
                if (adConfig == null)
                {
                    adConfig = new MoPubAdManagerConfig();
                    JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("AdUnits").text, adConfig);
                }
                return adConfig;
            }
            set { adConfig = value; }
        }

        public static IAdManager AdManager => adManager ?? (adManager = new MoPubAds());
        public static IAnalyticsManager Analytics => analytics ?? (analytics = new AnalyticsService());
        public static IAppTrackingManager AppTrackingManager => appTracking ?? (appTracking = new AppTrackingService());
        public static INotificationManager NotificationManager => notifications ?? (notifications = new LocalNotifications());
        public static IShareMediaManager ShareMediaManager => shareMedia ?? (shareMedia = new InstagramShare());
        public static IRatingSystem RatingSystem => rating ?? (rating = new StoreRating());
        public static ISocialPlatformManager SocialPlatformManager =>
            socialPlatform ?? (socialPlatform = new Production.SocialPlatformManager());

        private void Awake()
        {
            // The services of an earlier scene's TransportLayer still call that scene's handlers.
            if ((object)Instance != null && (object)Instance != this)
            {
                adManager = null; analytics = null; appTracking = null; notifications = null;
                shareMedia = null; rating = null; socialPlatform = null;
            }
            Instance = this;
            _ = AdManager; _ = Analytics; _ = AppTrackingManager; _ = NotificationManager;
            _ = ShareMediaManager; _ = RatingSystem; _ = SocialPlatformManager;
        }

        private void Start()
        {
            // Every Awake has run, so the scene's handlers are subscribed before OnInitialized is raised.
            SocialPlatformManager.Initialize();
            AppTrackingManager.Initialize();
        }

        private void OnApplicationPause(bool paused)
        {
            SocialPlatformManager.OnApplicationPause(paused);
        }

        public void InitializeNotificationManager()
        {
            NotificationManager.Initialize();
        }
    }
}
