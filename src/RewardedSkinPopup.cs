/*
 * Popup for unlocking a skin by watching rewarded videos. ShowScreen must come first: it sets the
 * skin name that suffixes the PlayerPrefs keys, spawns a preview and then activates the object.
 * Activation makes OnEnable choose between a countdown, the watch button or a no-video message. A
 * completed RewardedSkin ad raises the watch counter, starts the countdown if none is running, and
 * opens the skin once its condition holds. Update ticks the countdown until WatchAgainHourLimit
 * hours have passed and then clears it.
 */
using System;
using System.Globalization;
using DalraVo.TransportLayer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardedSkinPopup : MonoBehaviour
{
    public GameObject skinImage;
    public GameObject NoVideoMessage;
    public GameObject CountdownMessage;
    public TextMeshProUGUI ConditionRemaining;
    public TextMeshProUGUI Countdown;
    private bool isCountDownActive = false;

    public Button WatchAdButton;
    public Button CloseButton;
    public Sprite[] AndroidButtonImages;

    bool canShowRewardedAd;
    string skinName;
    int skinLimit;
    double timeLimit;
    DateTime countdownStartDate;

    public Animator Animator;

    private SkinItem skinItem;

    private Transform skinMesh;

    /// <summary>
    /// Per-skin start time of the wait period, stored as a UTC time in invariant culture. "None"
    /// means no countdown is running.
    /// </summary>
    public string RewardedSkinCountdown
    {
        get
        {
            return PlayerPrefs.GetString("RewardedSkinCountdown" + skinName, "None");
        }
        set
        {
            PlayerPrefs.SetString("RewardedSkinCountdown" + skinName, value);
        }
    }

    /// <summary>
    /// Per-skin number of completed rewarded watches; it defaults to 0.
    /// </summary>
    public int RewardedSkinCounter
    {
        get
        {
            return PlayerPrefs.GetInt("RewardedSkinCounter" + skinName, 0);
        }
        set
        {
            PlayerPrefs.SetInt("RewardedSkinCounter" + skinName, value);
        }
    }

    private void Awake()
    {
        // Index 0 is the normal sprite and index 1 the pressed sprite, so the array needs at least
        // two entries.
        WatchAdButton.GetComponent<Image>().sprite = AndroidButtonImages[0];
        SpriteState state = new SpriteState();
        state.pressedSprite = AndroidButtonImages[1];

        WatchAdButton.spriteState = state;

        CloseButton.onClick.AddListener(() => 
        {
            this.HidePopup();
        });
        WatchAdButton.onClick.AddListener(() =>
        {
            AnalyticUtility.SendEvent(string.Format("UI_Button_SkinPopup_Watch"));
            AnalyticUtility.LogUI_ButtonEvent("SkinPopup", "Watch");

            AnalyticUtility.SendEvent(string.Format("UI_Button_SkinPopup{0}_Watch", skinName));
            AnalyticUtility.LogUI_ButtonEvent("SkinPopup", string.Format("{0}Watch", skinName));

            // Logs at three levels: for any skin, for this skin, and for this skin with the watch
            // count before this watch.
            AnalyticUtility.SendEvent(string.Format("UI_Button_SkinPopup{0}_Watch{1}", skinName, RewardedSkinCounter));
            AnalyticUtility.LogUI_ButtonEvent("SkinPopup", string.Format("{0}Watch{1}", skinName, RewardedSkinCounter));

            if (TransportLayer.AdManager.HasRewardedVideo(AdUtility.RewardedAdUnitId))
            {
                TransportLayer.AdManager.ShowRewardedVideo(AdUtility.RewardedAdUnitId, AdUtility.Rewarded.RewardedSkin.ToString());
            }
            else
            {
                HidePopup();
            }
        });
    }

    private void OnEnable()
    {
        // Subscribed only while the popup is enabled, so ad results reach it only while it is
        // open.
        TransportLayer.AdManager.OnRewardedVideoShowEvent += AdManager_OnRewardedAdWatched;
        canShowRewardedAd = CanShowRewardedAd();

        // A running countdown takes priority over ad availability.
        if (!RewardedSkinCountdown.Equals("None"))
        {
            countdownStartDate = Convert.ToDateTime(RewardedSkinCountdown, CultureInfo.InvariantCulture);
            CountdownMessage.SetActive(true);
            NoVideoMessage.SetActive(false);
            WatchAdButton.gameObject.SetActive(false);

            isCountDownActive = true;
            
            AnalyticUtility.SendEvent(string.Format("UI_Popup_Skin{0}_Counter", skinName));
            AnalyticUtility.LogUI_PopupEvent("Skin", string.Format("{0}Counter", skinName));
        }
        else if (canShowRewardedAd)
        {
            CountdownMessage.SetActive(false);
            NoVideoMessage.SetActive(false);
            WatchAdButton.gameObject.SetActive(true);
            isCountDownActive = false;

            AnalyticUtility.SendEvent(string.Format("UI_Popup_Skin{0}_WatchNow", skinName));
            AnalyticUtility.LogUI_PopupEvent("Skin", string.Format("{0}WatchNow", skinName));
        }
        else
        {
            NoVideoMessage.SetActive(true);
            CountdownMessage.SetActive(false);
            WatchAdButton.gameObject.SetActive(false);
            isCountDownActive = false;

            AnalyticUtility.SendEvent(string.Format("UI_Popup_Skin{0}_NoAds", skinName));
            AnalyticUtility.LogUI_PopupEvent("Skin", string.Format("{0}NoAds", skinName));
        }
    }

    private void OnDisable()
    {
        TransportLayer.AdManager.OnRewardedVideoShowEvent -= AdManager_OnRewardedAdWatched;

        NoVideoMessage.SetActive(false);
        CountdownMessage.SetActive(false);
        WatchAdButton.gameObject.SetActive(false);
        isCountDownActive = false;

        // Requests a fresh rewarded video each time the popup closes.
        TransportLayer.AdManager.RequestRewardedVideo(AdUtility.RewardedAdUnitId);
    }

    public void ShowScreen(SkinItem skin)
    {
        skinItem = skin;
        if (skinMesh != null)
        {
            Destroy(skinMesh.gameObject);
        }

        // Any previous preview is destroyed first, so only one skin model sits under skinImage.
        skinMesh = Instantiate(skin.SkinSettings.SkinData.UIPrefab,
                skinImage.transform.position, Quaternion.identity, skinImage.transform);
        // The preview is scaled ×250 and moved to y -400 and z -125 in skinImage's local space,
        // keeping its x.
        skinMesh.localScale =  new Vector3(250,250,250);
        skinMesh.localPosition =  new Vector3(skinMesh.transform.localPosition.x,-400f,-125);
        skinMesh.localEulerAngles = Vector3.zero;

        skinLimit = skin.SkinSettings.Limit;
        timeLimit = skin.SkinSettings.WatchAgainHourLimit;
        skinName = skin.SkinSettings.Name;

        ConditionRemaining.text = string.Format("Watch videos to get\nTHIS SKIN ({0}/{1})", RewardedSkinCounter, skinLimit);
        gameObject.SetActive(true);
        Animator.Play("Show", -1, 0.0f);
    }

    private void Update()
    {
        if (isCountDownActive)
        {
            // The stored start plus timeLimit hours is compared with UtcNow; a positive result
            // means the wait is still running.
            if (DateTime.Compare(Convert.ToDateTime(RewardedSkinCountdown, CultureInfo.InvariantCulture).AddHours(timeLimit), System.DateTime.UtcNow) > 0)
            {
                // The remaining TimeSpan's ticks are shown as a time of day. Start 10:00, limit 24
                // h and now 20:30 leave 13:30 and show "13:30:00".
                Countdown.text = new DateTime((countdownStartDate.AddHours(timeLimit) - System.DateTime.UtcNow).Ticks).ToString("HH:mm:ss");
            }
            else
            {
                // An expired wait clears the stored start and shows the no-video message, not the
                // watch button.
                isCountDownActive = false;
                RewardedSkinCountdown = "None";
                NoVideoMessage.SetActive(true);
                CountdownMessage.SetActive(false);
                WatchAdButton.gameObject.SetActive(false);
            }
        }
    }

    #region PRIVATE METHODS

    #region ADMOB
    private void AdManager_OnRewardedAdWatched(string adUnitId, string from, AdResult result)
    {
        // The reward event is shared, so only results tagged RewardedSkin are handled here.
        if (from.Equals(AdUtility.Rewarded.RewardedSkin.ToString()))
        {
            if (result == AdResult.REWARD)
            {
                AnalyticUtility.SendEvent("AD_Skin");
                AnalyticUtility.LogUI_PopupEvent("AD_Skin", string.Empty);

                AdSucceed();
            }
            else
            {
                HidePopup();
            }
        }
    }

    private bool CanShowRewardedAd()
    {
        if (TransportLayer.AdManager.HasRewardedVideo(AdUtility.RewardedAdUnitId))
        {
            if (RewardedSkinCountdown.Equals("None"))
                return true;
            else
                return false;
        }
        else
            return false;
    }
    #endregion

    #region Common Methods
    /// <summary>
    /// Only the first watch in a period records the start time; the counter rises on every watch.
    /// </summary>
    private void AddCountdown4RewardedSkin()
    {
        if (RewardedSkinCountdown.Equals("None"))
        {
            RewardedSkinCountdown = System.DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        }
        RewardedSkinCounter++;
    }

    private void HidePopup()
    {
        this.gameObject.SetActive(false);
    }

    private void AdSucceed()
    {
        AddCountdown4RewardedSkin();
        ConditionRemaining.text = string.Format("Watch videos to get THIS SKIN! ({0}/{1})", RewardedSkinCounter, skinLimit);
        // If this watch meets the skin's condition, the item opens and the popup closes; otherwise
        // the item only refreshes its UI.
        if (skinItem.SkinSettings.IsConditionSatisfied())
        {
            skinItem.OpenItem();
            this.gameObject.SetActive(false);
        }
        else
        {
            skinItem.CheckConditionAndUpdateUI(false);
        }


        // The start time is always set after AddCountdown4RewardedSkin, so after each watch the
        // countdown replaces the watch button. This allows one video per WatchAgainHourLimit
        // period.
        if (!RewardedSkinCountdown.Equals("None"))
        {
            countdownStartDate = Convert.ToDateTime(RewardedSkinCountdown, CultureInfo.InvariantCulture);
            CountdownMessage.SetActive(true);
            NoVideoMessage.SetActive(false);
            WatchAdButton.gameObject.SetActive(false);
            isCountDownActive = true;
        }
    }
    #endregion
    #endregion
}
