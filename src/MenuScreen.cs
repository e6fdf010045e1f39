/*
 * Runs the main menu. Showing the screen starts an ad, rate and notification flow, requests a
 * rewarded video, scales the background plane to the camera view, initialises the skin selector,
 * destroys the previous map and shows the high score. The Start button either opens the
 * start-stronger popup, when rewarded pacing allows it, or plays the out animation and then starts
 * a game. Interstitial and rewarded pacing each keep an index into a remotely configured showGaps
 * array and a countdown of remaining menu visits. An index of -1 means the next check only arms
 * the counter.
 */
using System.Collections;
using System.Collections.Generic;
using DalraVo.TransportLayer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuScreen : UIScreen
{
    /// <summary>
    /// Cached and reused by StartGameRoutine, so no new wait object is allocated for each game
    /// start.
    /// </summary>
    private WaitForEndOfFrame wfef = new WaitForEndOfFrame();

    public RectTransform ScreenContainer;
    public CanvasGroup m_CanvasGroup;
    public Button m_StartGameButton;
    public Button m_SkinsButton;
    public Button m_NoAdsButton;
    public Button m_SettingsButton;

    public StartStrongerController StartStrongerPopup;
    public InputField m_PlayerName;
    public TextMeshProUGUI m_BestScorePercentage;
    public Image m_BestScoreImage;

    public GameObject Title;

    [Header("Settings")]
    public SettingsPopUp settings;
    public SkinsPopUp skins;
    public RatePopup rate;

    public SkinSelector SkinSelector;

    public Animator animator;

    public Camera UICamera;
    public Transform BackgroundPlane;

    private Vector2 resolution;

    /// <summary>
    /// Setting the interstitial and rewarded indexes to -1 makes the next CanShowInterstitialAd and
    /// CanShowRewardedAd calls skip that round instead of showing an ad.
    /// </summary>
    private void Awake()
    {
        // The handler is removed again in OnDestroy, so the static event never calls into a
        // destroyed screen.
        SessionCounter.OnSessionCountChanged += HandleSessionChange;
        intCurrentSessionIndex = -1;
        rewCurrentSessionIndex = -1;
    }

    private void OnDestroy()
    {
        SessionCounter.OnSessionCountChanged -= HandleSessionChange;
    }

    private void HandleSessionChange()
    {
        // Only interstitial pacing is re-armed when the session count changes; the rewarded
        // counters keep running across sessions.
        intCurrentSessionIndex = -1;
    }

    private void Start()
    {
        m_StartGameButton.onClick.AddListener(Handle_StartGameButton);
        m_SkinsButton.onClick.AddListener(Handle_SkinsButton);
        m_NoAdsButton.onClick.AddListener(Handle_NoAdsButton);
        m_SettingsButton.onClick.AddListener(Handle_SettingsButton);
        // The listener is registered before the stored name is written into the field, so every
        // later edit is stored in GameValues.PlayerName.
        m_PlayerName.onValueChange.AddListener((value) => { GameManager.Instance.GameValues.PlayerName = value; });
        m_PlayerName.text = GameManager.Instance.GameValues.PlayerName;
        resolution = new Vector2(Screen.width, Screen.height);
    }

    #region Related to BackgroundPlane
    private void UpdateBackground()
    {
        // This is the visible frustum height at distance 100, and the width follows from the
        // screen aspect. With a 60° field of view, tan(30°) ≈ 0.577 gives h ≈ 115.5. On a
        // 1080×1920 screen, w ≈ 115.5·1080/1920 ≈ 65.0. The plane is scaled on x and z, and y
        // stays at 1.
        float h = 2.0f * Mathf.Tan(0.5f * UICamera.fieldOfView * Mathf.Deg2Rad) * 100;
        float w = h * Screen.width / Screen.height;
        BackgroundPlane.localScale = new Vector3(w, 1f, h);
    }
    #endregion

    #region Related to MenuScreen
    protected override void ShowScreen()
    {
        // StartCoroutine runs AdFlow up to its first yield at once, so any interstitial is
        // requested before the rewarded video request below.
        StartCoroutine(AdFlow());

        TransportLayer.AdManager.RequestRewardedVideo(AdUtility.RewardedAdUnitId);
        UpdateBackground();
        this.SkinSelector.Init();

        GameManager.Instance.DestroyMap();
        m_BestScorePercentage.text = ScoreManager.HighScore.ToString("F1") + "%";
        // fillAmount uses a 0–1 range, so the percentage score is divided by 100.
        m_BestScoreImage.fillAmount = ScoreManager.HighScore / 100;

        animator.Play("MenuScreenIn", -1, 0);
    }

    protected override void HideScreen()
    {
    }

    #region Related to the Events + Animations
    private void Handle_StartGameButton()
    {
        // The check also advances the rewarded pacing counters, so each press counts as one round.
        // The first press after Awake always falls through to a normal start.
        if (CanShowRewardedAd())
        {
            StartStrongerPopup.ShowPopup();
        }
        else
        {
            StartCoroutine(UIScreenController.Instance.menuScreen.StartGameRoutine(false));
            AnalyticUtility.SendEvent(AnalyticUtility.MainMenuPlay);
            AnalyticUtility.LogUI_ButtonEvent("MainMenu", "Play");
        }
    }

    private void Handle_SkinsButton()
    {
        UIScreenController.Instance.OpenSkinScreen();
    }

    private void Handle_NoAdsButton()
    {
        AnalyticUtility.SendEvent(AnalyticUtility.MainMenuNoAds);
        AnalyticUtility.LogUI_ButtonEvent("MainMenu", "NoAds");
    }

    private void Handle_SettingsButton()
    {
        AnalyticUtility.SendEvent(AnalyticUtility.MainMenuSettings);
        AnalyticUtility.LogUI_ButtonEvent("MainMenu", "Settings");
        settings.gameObject.SetActive(true);
        settings.Show();
    }

    /// <summary>
    /// Plays the out animation and starts the game only after it finishes.
    /// </summary>
    public IEnumerator StartGameRoutine(bool startStronger)
    {
        animator.Play("MenuScreenOut", -1, 0f);


        // Waiting one frame lets the animator enter MenuScreenOut before its state length is read.
        // Otherwise the previous state's length could be used.
        yield return wfef;
        yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);

        StartGame(startStronger);
    }
    #endregion

    #region Related to the AD/Rate/NotificationPermission Flow
    /// <summary>
    /// Holds the last seen DataManager.TotalPlayCount, so AdFlow acts once per newly played game.
    /// It starts at 0, so nothing happens while no game has been counted.
    /// </summary>
    private int playedGameCount;
    private IEnumerator AdFlow()
    {
        if (playedGameCount != DataManager.TotalPlayCount)
        {
            playedGameCount = DataManager.TotalPlayCount;
            // Popups appear only when the menu was reached from another screen. The rate popup is
            // shown once, from the third session on. The notification prompt is shown at most
            // once, and only on a visit where the rate popup did not open.
            if (UIScreenController.Instance.PreviousScreenType != UIScreenType.None)
            {
                if (DataManager.RateShowed == false && SessionCounter.SessionCount >= 3)
                {
                    AnalyticUtility.SendEvent("UI_Popup_Rate");
                    AnalyticUtility.LogUI_PopupEvent("Rate", string.Empty);
                    DataManager.RateShowed = true;
                    rate.gameObject.SetActive(true);
                }
                else if (DataManager.NotificationInitializedFirstTime == false)
                {
                    AnalyticUtility.SendEvent("UI_Popup_NotificationPermission");
                    AnalyticUtility.LogUI_PopupEvent("NotificationPermission", string.Empty);
                    DataManager.NotificationInitializedFirstTime = true;
                    if (TransportLayer.NotificationManager.IsInitialized() == false)
                    {
                        TransportLayer.Instance.InitializeNotificationManager();
                    }
                }
            }

            // This runs whether or not a popup opened. Because of short-circuiting, the
            // interstitial pacing counters only advance while interstitials are enabled.
            if (TransportLayer.AdManager.IsInterstitialEnabled() && CanShowInterstitialAd(GameManager.Instance.GameDuration))
            {
                TransportLayer.AdManager.ShowInterstitialAd(AdUtility.InterstitalAdUnitId);
                yield return new WaitForSecondsRealtime(1f);
            }
        }
    }

    /// <summary>
    /// Example with showGaps {2,3}. After a reset, the first call only sets index 0 and wait 1. The
    /// next call drops wait to 0. If enough time has passed since the last ad, the game was long
    /// enough and an ad is ready, it sets index 1 and wait 4 and returns true. The next three calls
    /// fail, and the fourth can show again, so gap 3 skips three rounds. While the other conditions
    /// fail, wait keeps dropping below zero, so the next call qualifies again.
    /// </summary>
    private bool CanShowInterstitialAd(float gameLength)
    {
        if (intCurrentSessionIndex == -1)
        {
            // Skip the first round
            intCurrentSessionIndex = 0;
            intWaitSessionInterval = 1;
            return false;
        }

        intWaitSessionInterval--;
        if (intWaitSessionInterval <= 0 && (Time.time - AdUtility.LastAdShowTime) >= RemoteSettingsUtility.Instance.GeneralConfig.interstitialConfig.minShowTime &&
            gameLength >= RemoteSettingsUtility.Instance.GeneralConfig.interstitialConfig.minPlayTime && TransportLayer.AdManager.IsInterstitialReady(AdUtility.InterstitalAdUnitId))
        {
            intCurrentSessionIndex++;
            intCurrentSessionIndex %= RemoteSettingsUtility.Instance.GeneralConfig.interstitialConfig.showGaps.Length;
            intWaitSessionInterval = RemoteSettingsUtility.Instance.GeneralConfig.interstitialConfig.showGaps[intCurrentSessionIndex] + 1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Remaining rounds before the next interstitial may show.
    /// </summary>
    private int intWaitSessionInterval;
    /// <summary>
    /// Position in the interstitial showGaps array; -1 means the next call only arms pacing.
    /// </summary>
    private int intCurrentSessionIndex;

    private int rewWaitSessionInterval;
    private int rewCurrentSessionIndex;

    /// <summary>
    /// Paces like interstitials, with its own counters and the rewarded showGaps.
    /// </summary>
    private bool CanShowRewardedAd()
    {
        if (rewCurrentSessionIndex == -1)
        {
            // Skip the first round
            rewCurrentSessionIndex = 0;
            rewWaitSessionInterval = 1;
            return false;
        }

        rewWaitSessionInterval--;
        if (rewWaitSessionInterval <= 0 && TransportLayer.AdManager.HasRewardedVideo(AdUtility.RewardedAdUnitId))
        {
            rewCurrentSessionIndex++;
            // The index wraps around the rewarded showGaps array. The +1 on the next line makes a
            // gap of n skip exactly n presses.
            rewCurrentSessionIndex %= RemoteSettingsUtility.Instance.GeneralConfig.rewardedConfig.showGaps.Length;
            rewWaitSessionInterval = RemoteSettingsUtility.Instance.GeneralConfig.rewardedConfig.showGaps[rewCurrentSessionIndex] + 1;
            return true;
        }

        return false;
    }
    #endregion

    #region Common Methods
    public void StartGame(bool startStronger)
    {
        // The startStronger flag is passed straight to GameManager with a null second argument.
        GameManager.Instance.StartGame(startStronger, null);
    }
    #endregion
    #endregion
}
