using DalraVo.TransportLayer;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup offered on Play when a rewarded video is ready: watching it starts the round at a higher
/// level and counts toward the StartStronger skin; declining starts a normal round.
/// </summary>
public class StartStrongerController : MonoBehaviour
{
    public Button WatchButton;
    public Button NoThanksButton;
    public Animator Animator;

    public static int StartStrongerCount
    {
        get { return PlayerPrefs.GetInt("StartStrongerCount", 0); }
        set { PlayerPrefs.SetInt("StartStrongerCount", value); }
    }

    private void Awake()
    {
        WatchButton.onClick.AddListener(Handle_WatchButton);
        NoThanksButton.onClick.AddListener(Handle_NoThanksButton);
    }

    private void OnEnable()
    {
        TransportLayer.AdManager.OnRewardedVideoShowEvent += AdManager_OnStartStrongerAdWatched;
    }

    private void OnDisable()
    {
        TransportLayer.AdManager.OnRewardedVideoShowEvent -= AdManager_OnStartStrongerAdWatched;
    }

    public void ShowPopup()
    {
        gameObject.SetActive(true);
        WatchButton.interactable = true;
        if (Animator != null)
        {
            Animator.Play("Show", -1, 0f);
        }
        AnalyticUtility.SendEvent("UI_Popup_StartStronger");
        AnalyticUtility.LogUI_PopupEvent("StartStronger", string.Empty);
    }

    private void Handle_WatchButton()
    {
        AnalyticUtility.SendEvent("UI_Button_StartStronger_Watch");
        AnalyticUtility.LogUI_ButtonEvent("StartStronger", "Watch");
        if (TransportLayer.AdManager.HasRewardedVideo(AdUtility.RewardedAdUnitId))
        {
            // Blocks a second press while the video opens.
            WatchButton.interactable = false;
            TransportLayer.AdManager.ShowRewardedVideo(AdUtility.RewardedAdUnitId, AdUtility.Rewarded.StartStronger.ToString());
        }
        else
        {
            CloseAndStart(false);
        }
    }

    private void Handle_NoThanksButton()
    {
        AnalyticUtility.SendEvent("UI_Button_StartStronger_NoThanks");
        AnalyticUtility.LogUI_ButtonEvent("StartStronger", "NoThanks");
        CloseAndStart(false);
    }

    private void AdManager_OnStartStrongerAdWatched(string adUnitId, string from, AdResult result)
    {
        // Other rewarded placements raise the same event.
        if (!from.Equals(AdUtility.Rewarded.StartStronger.ToString()))
        {
            return;
        }
        if (result == AdResult.REWARD)
        {
            AnalyticUtility.SendEvent("AD_StartStronger");
            AnalyticUtility.LogUI_PopupEvent("AD_StartStronger", string.Empty);
            StartStrongerCount++;
            CloseAndStart(true);
        }
        else
        {
            CloseAndStart(false);
        }
    }

    /// <summary>
    /// The round starts on the menu screen, which keeps running the coroutine after this popup closes.
    /// </summary>
    private void CloseAndStart(bool startStronger)
    {
        gameObject.SetActive(false);
        MenuScreen menu = UIScreenController.Instance.menuScreen;
        menu.StartCoroutine(menu.StartGameRoutine(startStronger));
    }
}
