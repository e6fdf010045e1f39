/*
 * Keeps one instance per scene, and a second copy removes itself. Each public opener passes its
 * page address and platform name to OpenPage. OpenPage logs two analytics events, opens the page
 * and then unlocks the given skin item.
 */
using UnityEngine;

/// <summary>
/// Opens the game's social pages; visiting a page unlocks the platform skin that asked for it.
/// </summary>
public class SocialMediaUtils : MonoBehaviour
{
    public static SocialMediaUtils Instance { get; private set; }

    public string FacebookUrl = "https://www.facebook.com/example";
    public string TwitterUrl = "https://twitter.com/example";
    public string YoutubeUrl = "https://www.youtube.com/@example";
    public string InstagramUrl = "https://www.instagram.com/example";

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            // Destroys the whole GameObject, not just this component, so everything else on that
            // object goes too.
            Destroy(gameObject);
        }
    }

    public void OpenFacebookPage(SkinItem item) { OpenPage(FacebookUrl, "Facebook", item); }
    public void OpenTwitterPage(SkinItem item) { OpenPage(TwitterUrl, "Twitter", item); }
    public void OpenYoutubePage(SkinItem item) { OpenPage(YoutubeUrl, "Youtube", item); }
    public void OpenInstagramPage(SkinItem item) { OpenPage(InstagramUrl, "Instagram", item); }

    private void OpenPage(string url, string platform, SkinItem item)
    {
        AnalyticUtility.SendEvent("UI_Button_Skin_" + platform);
        AnalyticUtility.LogUI_ButtonEvent("Skin", platform);
        Application.OpenURL(url);
        // A null item only logs and opens the page.
        if (item != null)
        {
            item.OpenItem();
        }
    }
}
