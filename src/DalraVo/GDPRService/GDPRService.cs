using UnityEngine;

namespace DalraVo.GDPRService
{
    // The SDK's front to the consent service, configured by GDPRConfig.
    public class GDPRService
    {
        private static GDPRService instance;
        private readonly ConsentService consent;

        private GDPRService(GDPRConfig config)
        {
            consent = new ConsentService(config);
        }

        // Loaded from the data file Resources/GDPRConfig.json unless set before the first GetInstance.
        public static GDPRConfig Config { get; set; }

        public static GDPRService GetInstance()
        {
            if (instance == null)
            {
                if (Config == null)
                {
                    Config = ScriptableObject.CreateInstance<GDPRConfig>();
                    JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("GDPRConfig").text, Config);
                }
                instance = new GDPRService(Config);
            }
            return instance;
        }

        public bool IsCompliant() => consent.IsCompliant();

        public void ShowSettings() => consent.ShowSettings();
    }
}
