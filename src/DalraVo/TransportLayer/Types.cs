namespace DalraVo.TransportLayer
{
    // FAILED: the ad was asked to show while none was ready.
    public enum AdResult { REWARD, SHOWN, SKIPPED, FAILED }

    public enum InstagramShareType { FEED, CHOOSER }

    public enum AdPosition { TopCenter, Centered, BottomCenter }

    public enum BannerType { Size320x50, Size300x250 }
}
