/*
 * Builds the skin store grid, and tracks daily play and the unlocked skins still waiting for a
 * congratulations screen. Awake keeps a single instance. Start creates one SkinItem per skin from
 * GameManager's SkinStore, links each to the shared popups and marks the selected one.
 * AddSkinToQueue collects unlocked skins, and ShowCongrats opens the congrats screen only from the
 * menu or skin screen; on any other screen the queue waits for a later call. The
 * PlayerPrefs-backed properties store the day count and a per-version flag, which is set when the
 * app quits or pauses on the skin screen.
 */
using DG.Tweening;
using EasyMobile;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class SkinStoreManager : MonoBehaviour {
    private static SkinStoreManager instance;

    public GameObject CostumeItemPrefab;
    public GameObject GridLayout;
    public TrySkinPopup TrySkinPopup;
    public RewardedSkinPopup RewardedSkinPopup;
    [HideInInspector]
    public List<SkinItem> Skins = new List<SkinItem>();

    /// <summary>
    /// Format strings keyed by unlock condition; {0} and {1} are placeholders filled in by the code
    /// that formats these strings.
    /// </summary>
    static public Dictionary<SkinCondition, string> conditionLabelTexts = new Dictionary<SkinCondition, string> {
        {SkinCondition.Kill, "Splash {0} slimes!"},
        {SkinCondition.TotalKill, "Splash {0} slimes!\n({1}/{0})"},
        {SkinCondition.ComeBackTomorrow, "Come back tomorrow!"},
        {SkinCondition.DailyPlay, "Play {0} days!\n({1}/{0})"},
        {SkinCondition.WatchAd, "Watch {0} videos!\n({1}/{0})"},
        {SkinCondition.PlayXTimes, "Play {0} games!\n({1}/{0})"},
        {SkinCondition.HighScore, "Paint {0}%!" },
        {SkinCondition.StartStronger , "Start Bigger {0} times!\n({1}/{0})" }
    };

    static public Dictionary<SkinPlatform, string> platformLabelTexts = new Dictionary<SkinPlatform, string> {
        {SkinPlatform.Facebook, "Like us on Facebook!"},
        {SkinPlatform.Twitter, "Follow us on Twitter!"},
        {SkinPlatform.Instagram, "Follow us on Instagram!"},
        {SkinPlatform.Youtube, "Subscribe on Youtube!"}
    };

    static public Dictionary<SkinPlatform, string> platformButtonTexts = new Dictionary<SkinPlatform, string> {
        {SkinPlatform.Facebook, "LIKE US"},
        {SkinPlatform.Twitter, "FOLLOW"},
        {SkinPlatform.Instagram, "FOLLOW"},
        {SkinPlatform.Youtube, "SUBSCRIBE"}
    };

    public static SkinStoreManager Instance {
        get { return instance; }
    }

    public enum UIScreens { None, MenuScreen, GameScreen, CongratsScreen, SkinScreen }

    //Checking if UI menus are enabled
    public Dictionary<UIScreens, bool> UIScreensEnableCheck = new Dictionary<UIScreens, bool>
    {
        {UIScreens.None ,false},
        {UIScreens.MenuScreen , false },
        { UIScreens.GameScreen, false },
        { UIScreens.CongratsScreen, false },
        { UIScreens.SkinScreen, false }
    };

    //Skin Queue for Congrats Popup
    public Queue<SkinSettings> SkinQueue = new Queue<SkinSettings>();

    /// <summary>
    /// Written with DateTime.ToString() and read back with Convert.ToDateTime, both using the
    /// invariant culture; "None" means no play has been recorded yet.
    /// </summary>
    public static string LastDailyPlayDate {
        get { return PlayerPrefs.GetString("LastDailyPlayDate", "None"); }
        set { PlayerPrefs.SetString("LastDailyPlayDate", value); }
    }

    public static int ConsecutiveDailyPlay {
        // Defaults to 1, so the first day already counts as one before any increment.
        get { return PlayerPrefs.GetInt("ConsecutiveDailyPlay", 1); }
        set { PlayerPrefs.SetInt("ConsecutiveDailyPlay", value); }
    }

    protected static string GetVersion {
        get { return Application.version; }
    }


    public static bool SkinMenuCheck {
        // The key includes the app version, so after an update the flag reads false until it is
        // set again.
        get { return PlayerPrefs.GetInt("SkinMenuCheck_" + GetVersion, 0) == 1; }
        set { PlayerPrefs.SetInt("SkinMenuCheck_" + GetVersion, value ? 1 : 0); }
    }

    /// <summary>
    /// Function that adding skin to queue for showing congrats.
    /// </summary>
    /// <param name="skin">Skin queued for showing</param>
    public void AddSkinToQueue(SkinSettings skin) {
        // A duplicate is not added, but ShowCongrats still runs, so queuing an already queued skin
        // retries opening the screen.
        if (!SkinQueue.Contains(skin)) {
            SkinQueue.Enqueue(skin);
        }
        
        ShowCongrats();
    }

    /// <summary>
    /// Only opens if it is in Menu Screen or Skin Screen
    /// </summary>
    public void ShowCongrats() {
        if (SkinQueue.Count > 0) {
            if (UIScreenController.Instance.CurrentScreenType == UIScreenType.Menu || UIScreenController.Instance.CurrentScreenType == UIScreenType.Skin) {
                UIScreenController.Instance.OpenCongratsScreen();
            }
        }
    }
    

    public int SelectedSkinIndex {
        get { return PlayerPrefs.GetInt("SelectedSkinIndex", 0); }
        set { PlayerPrefs.SetInt("SelectedSkinIndex", value); }
    }
    
    private void Awake() {
        if (instance == null) {
            instance = this;
        }
        else {
            // Destroys the whole GameObject, not just this component, when a second instance
            // wakes.
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update.
    private void Start() {
        int i = 0;
        // The selected index comes from GameManager's SkinStore, and i counts along the foreach so
        // it can be matched against that index.
        int selectedSkinIndex = GameManager.Instance.SkinStore.GetSelectedSkinIndex();

        foreach (SkinSettings skinSettings in GameManager.Instance.SkinStore.skins) {
            SkinItem skinItem = Instantiate(CostumeItemPrefab).GetComponent<SkinItem>();
            skinItem.gameObject.transform.SetParent(GridLayout.transform);
            // SetParent keeps the world transform, which can change the local scale and depth
            // under the grid; these two lines reset the scale to 1 and local z to 0.
            skinItem.gameObject.transform.localScale = new Vector3(1, 1, 1);
            skinItem.gameObject.transform.localPosition = new Vector3(skinItem.gameObject.transform.localPosition.x, skinItem.gameObject.transform.localPosition.y, 0);
            skinItem.TryPopUp = TrySkinPopup;
            skinItem.RewardedPopUp = RewardedSkinPopup;
            Skins.Add(skinItem);
            if (i == selectedSkinIndex) {
                skinItem.Initialize(skinSettings, i, true);
            }
            else {
                skinItem.Initialize(skinSettings, i, false);

            }
            i++;
        }
    }

    public void DailyPlayCalculation() {
        if (LastDailyPlayDate == "None") {
            // The first call stamps the current time, so the comparison below is false for the
            // rest of that same day.
            LastDailyPlayDate = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);
        }

        // Only UTC calendar days are compared: a play at 23:50 and another at 00:10 UTC count as
        // different days, and any later day adds exactly one, however many days have passed.
        if (DateTime.UtcNow.Date > Convert.ToDateTime(LastDailyPlayDate, CultureInfo.InvariantCulture).Date) {

            ConsecutiveDailyPlay++;
            LastDailyPlayDate = DateTime.UtcNow.ToString(CultureInfo.InvariantCulture);

            // Runs only on a new day, after the count has risen, so day-based conditions see the
            // new value; skins that are already opened are skipped.
            foreach (SkinItem skin in SkinStoreManager.Instance.Skins) {
                if (!skin.Opened && skin.SkinSettings.IsConditionSatisfied()) {
                    skin.OpenItem();
                }
            }
        }

    }

    private void OnApplicationQuit() {
        if (UIScreensEnableCheck[UIScreens.SkinScreen]) {
            SkinMenuCheck = true;
        }
    }

    private void OnApplicationPause(bool paused) {
        // Only the transition into pause records the flag; resuming does nothing.
        if (paused) {
            if (UIScreensEnableCheck[UIScreens.SkinScreen]) {
                SkinMenuCheck = true;
            }
        }
    }
}
