/*
 * Drives the in-match HUD: the countdown and tutorial animations, the clock with its
 * remaining-time warnings, the level-up popups, the two sliding leaderboard panels and the edge
 * indicators for the speed boost and color bomb pickups. GameManager events feed it: OnGameReady
 * slides the panels in, OnGameEnded slides them out, OnLeaderboardDataUpdated fills the
 * leaderboard rows and OnGameRemainingTimeChanged updates the clock. ShowScreen has to run first,
 * because it computes the panel positions that ShowInGameUI and HideInGameUI tween between and
 * resets per-match state. The animating and isUIHiden flags allow rows to be written only between
 * showing and hiding the panels.
 */
using System.Collections;
using DalraVo.TransportLayer;
using DalraVo.TransportLayer.TransportLayer;
using DG.Tweening;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

/// <summary>
/// Manager class for game scene canvas
/// </summary>
public class GameScreen : UIScreen
{
    public Animator CountDownAnimator;
    public Animator RemainingTimeAnimator;

    public TextMeshProUGUI time;
    public TextMeshProUGUI atNextLevelText;
    public TextMeshProUGUI remaininTimeText;
    public TextMeshProUGUI bestText;
    public TextMeshProUGUI killCount;
    public TextMeshProUGUI tutorialTxt;
    public TextMeshProUGUI tipTxt;
    public Image tutorialImage;

    /// <summary>
    /// Mouse cursor
    /// </summary>
    public Sprite cursor;

    /// <summary>
    /// Starting points for leaderboard 
    /// </summary>
    public Transform[] spawnPoints;

    /// <summary>
    /// In game leaderboard elements
    /// </summary>
    private InGameLeaderboardElement[] inGameLeaderBoardElements;

    /// <summary>
    /// Readable remaining time
    /// </summary>
    private float timeLeft;

    private float lastVibrationTime;

    /// <summary>
    /// Sets in game leaderboard
    /// </summary>
    private bool hide;

    private bool animating;

    private bool isUIHiden;

    public Animator LevelUpAnimator;
    public Animator tutorialAnimator;
    public Animator AtNextLevelAnimator;

    public InGameLeaderboardElement InGameLeaderBoardElementPrefab;

    /// <summary>
    /// Tutorial arrow gameObject
    /// </summary>
    public GameObject Tutorial;

    public GameObject levelUp;
    public GameObject atNextLevel;
    public GameObject remaininTime;

    /// <summary>
    /// Reference to top left container of game leaderboard
    /// </summary>
    public RectTransform topLeft;

    /// <summary>
    /// Reference to top right container of game leaderboard
    /// </summary>
    public RectTransform topRight;

    public RectTransform topLeftContainer;
    public RectTransform topRightContainer;
    public RectTransform parentContainer;

    /// <summary>
    /// Initial positions of leaderboards
    /// </summary>
    private Vector3 topLeftpos, topRightpos;

    private int remainingTimeNotificationIndex;
    private int lastKnownIndex;

    /// <summary>
    /// Ui Canvas camera
    /// </summary>
    public Camera UICamera;

    public PowerUpIndicator SpeedBoostIndicator;

    public PowerUpIndicator ColorBombIndicator;

    /// <summary>
    /// Starting point
    /// </summary>
    void Awake()
    {
        // Subscribed in Awake and removed in OnDestroy, so these stay attached for the lifetime
        // of this object.
        GameManager.OnLeaderboardDataUpdated += UpdateInfo;
        GameManager.OnGameReady += ShowInGameUI;
        GameManager.OnGameEnded += HideInGameUI;
        GameManager.OnGameRemainingTimeChanged += UpdateTime;
        // One leaderboard row is created under each spawn point; the last row is kept for the
        // local player when they rank below the rows above it.
        inGameLeaderBoardElements = new InGameLeaderboardElement[spawnPoints.Length];

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            inGameLeaderBoardElements[i] = Instantiate(InGameLeaderBoardElementPrefab, spawnPoints[i]);
        }
    }

    void OnDestroy()
    {
        GameManager.OnLeaderboardDataUpdated -= UpdateInfo;
        GameManager.OnGameReady -= ShowInGameUI;
        GameManager.OnGameEnded -= HideInGameUI;
        GameManager.OnGameRemainingTimeChanged -= UpdateTime;
    }

    private void CountDown()
    {
        CountDownAnimator.Play("CountDownInOut", -1, 0);
    }
    private void TutorialT()
    {
        if(!Tutorial.activeSelf)
        {
            Tutorial.SetActive(true);
        }
        tutorialAnimator.Play("TutorialAnim", -1, 0);
    }

    protected override void ShowScreen()
    {
        animating = false;
        CountDown();
        TutorialT();
        // LevelUp is subscribed here and removed in HideScreen, so level-up popups only appear
        // while this screen is shown.
        PlayerCharacter.OnLevelUp += LevelUp;

        foreach (InGameLeaderboardElement element in inGameLeaderBoardElements)
        {
            // -10 marks each row as holding no player, so the next SetValues call sees a different
            // index and rewrites the row.
            element.playerIndex = -10;
        }


        // Picks the first warning time that is shorter than the match; for example, warnings of
        // 60, 30 and 10 with a 45 second match start at index 1, so the 60 second warning is
        // skipped.
        for (int i = 0; i < GameManager.Instance.GameValues.RemainingTimeNotifications.Count; i++)
        {
            if (GameManager.Instance.GameValues.RemainingTimeNotifications[i] < GameManager.Instance.GameDuration)
            {
                remainingTimeNotificationIndex = i;
                break;
            }
        }

        timeLeft = GameManager.Instance.GameDuration;
        FollowingCamera.Instance.InitialCameraPosition();
        tipTxt.text = $"Paint as much area as you can in {timeLeft} seconds";

        // The panel targets are the containers' local positions shifted by half the parent rect:
        // with a 1080 by 1920 parent, a left container at (-400, 900) gives (140, -60).
        topLeftpos = new Vector2(topLeftContainer.transform.localPosition.x + parentContainer.rect.width / 2, topLeftContainer.transform.localPosition.y - parentContainer.rect.height / 2);
        topRightpos = new Vector2(topRightContainer.transform.localPosition.x - parentContainer.rect.width / 2, topRightContainer.transform.localPosition.y - parentContainer.rect.height / 2);
        ResetPosition();
    }

    protected override void HideScreen()
    {
        PlayerCharacter.OnLevelUp -= LevelUp;
        if (levelUp.activeSelf)
        {
            levelUp.SetActive(false);
        }
        if (atNextLevel.activeSelf)
        {
            atNextLevel.SetActive(false);
        }
    }

    /// <summary>
    /// Resets initial positions
    /// </summary>
    private void ResetPosition()
    {
        // Parks both panels off screen: the left one is moved one width further left, and the
        // right one is moved one width plus 30 further right. HideInGameUI tweens back to these
        // same positions.
        topRight.localPosition = new Vector2(topRightpos.x + topRight.rect.width + 30, topRightpos.y);
        topLeft.localPosition = new Vector2(topLeftpos.x - topLeft.rect.width, topLeftpos.y);

        foreach (InGameLeaderboardElement element in inGameLeaderBoardElements)
        {
            element.Reset();
        }
    }


    /// <summary>
    /// Shows ui as animation
    /// </summary>
    private void ShowInGameUI()
    {
        isUIHiden = false;
        // Setting animating lets UpdateInfo start writing rows right away, before the one second
        // elastic slide finishes.
        animating = true;
        topLeft.DOLocalMoveX(topLeftpos.x, 1).SetEase(Ease.OutElastic);
        topRight.DOLocalMoveX(topRightpos.x, 1).SetEase(Ease.OutElastic).OnComplete(() =>
        {
            animating = true;
        });
        bestText.text = "Best : " + ScoreManager.HighScore.ToString("F1") + '%';
        killCount.text = "Splashes : " + ScoreManager.LastKillCount;
        // Starting at 20 means the first haptic needs at least one more UpdateTime tick, since
        // UpdateInfo vibrates only when this counter exceeds 20.
        lastVibrationTime = 20;
    }

    /// <summary>
    /// Hides ui as animation
    /// </summary>
    public void HideInGameUI()
    {
        isUIHiden = true;
        animating = true;
        topLeft.DOLocalMoveX(topLeftpos.x - topLeft.rect.width, 0.5f);
        topRight.DOLocalMoveX(topRightpos.x + topRight.rect.width + 30, 0.5f);
    }

    /// <summary>
    /// Sets value of leveup popup
    /// </summary>
    public void LevelUp()
    {
        levelUp.SetActive(true);
        LevelUpAnimator.Play("ShineAnim", -1, 0);
        StartCoroutine(DeactivateLevelUp());
    }

    /// <summary>
    /// Deactivates leveup popup
    /// </summary>
    /// <returns></returns>
    private IEnumerator DeactivateLevelUp()
    {
        yield return new WaitForSeconds(1.5f);
        levelUp.SetActive(false);
        // The count check keeps the index Level - 1 in range: at level 3, a list of three scores
        // shows LevelScores[2], while a list of two shows nothing.
        if (GameManager.Instance.GameValues.LevelScores.Count >= GameManager.Instance.PlayerCharacter.Level)
        {
            atNextLevel.SetActive(true);
            AtNextLevelAnimator.Play("atNextLevel");
            atNextLevelText.text = GameManager.Instance.GameValues.LevelScores[GameManager.Instance.PlayerCharacter.Level - 1] + "%";
        }
        yield return new WaitForSeconds(1.5f);
        atNextLevel.SetActive(false);
    }

    /// <summary>
    /// Updates info of ingame leaderboard
    /// </summary>
    /// <param name="data"></param>
    private void UpdateInfo(InGameLeaderboardData[] data)
    {
        // Data arriving before ShowInGameUI or after HideInGameUI is ignored.
        if (!animating || isUIHiden)
        {
            return;
        }
        hide = false;

        for (int i = 0; i < data.Length; i++)
        {
            // Every slot but the last takes the ranks in order; hide records that the local player
            // is already among them.
            if (i < spawnPoints.Length - 1)
            {
                inGameLeaderBoardElements[i].SetValues(data[i]);

                if (data[i].index == GameManager.Instance.PlayerCharacter.Index)
                {
                    hide = true;

                    // A heavy haptic plays only when the player reaches first place from another
                    // position, more than 20 UpdateTime ticks have passed since the last one, and
                    // SettingsManager.Vibration equals 0.
                    if (i == 0 && lastVibrationTime > 20 && i != lastKnownIndex)
                    {
                        if (SettingsManager.Vibration == 0)
                        {
                            MMVibrationManager.Haptic(HapticTypes.HeavyImpact);
                            lastVibrationTime = 0;
                        }
                    }
                    lastKnownIndex = i;
                }
            }
            else
            {
                // Past the shown ranks, the last slot is hidden if the player is already visible;
                // otherwise the loop scans on for the player's row. For example, with 5 spawn
                // points and the player seventh, rows 0 to 3 fill slots 0 to 3 and row 6 goes to
                // slot 4.
                if (hide)
                {
                    inGameLeaderBoardElements[spawnPoints.Length - 1].playerIndex = -10;
                    spawnPoints[spawnPoints.Length - 1].transform.gameObject.SetActive(false);
                    break;
                }
                if (data[i].index == GameManager.Instance.PlayerCharacter.Index)
                {
                    spawnPoints[spawnPoints.Length - 1].transform.gameObject.SetActive(true);
                    inGameLeaderBoardElements[spawnPoints.Length - 1].SetValues(data[i]);
                    break;
                }
            }
        }
        // Once the player's progress passes 1 while the tutorial arrow is still up, the arrow is
        // hidden and a bottom banner is created if none is shown. The first completion is recorded
        // only once.
        if (GameManager.Instance.PlayerCharacter.ProgressPercentage > 1 && Tutorial.activeSelf)
        {
            if (!AdManager.IsBannerShown(AdUtility.BannerdUnitId))
            {
                AdManager.CreateBanner(AdUtility.BannerdUnitId, AdPosition.BottomCenter, BannerType.Size320x50);
            }

            Tutorial.SetActive(false);

            if (!DataManager.TutorialFinishedFirstTime)
            {
                DataManager.TutorialFinishedFirstTime = true;
                AppTrackingAnalyticUtility.TutorialCompletedEvent();
            }
        }
    }

    private void Update()
    {
        // Visibility is pushed only when it differs from the indicator's cached flag, and the edge
        // position is recomputed every frame while a pickup is enabled.
        if (SpeedBoostIndicator.Visible != GameManager.Instance.SpeedBoost.IsEnabled)
        {
            SpeedBoostIndicator.SetVisibility(GameManager.Instance.SpeedBoost.IsEnabled);
        }

        if (GameManager.Instance.SpeedBoost.IsEnabled)
        {
            SetEdgePosition(SpeedBoostIndicator, GameManager.Instance.SpeedBoost.transform.position);
        }

        if (ColorBombIndicator.Visible != GameManager.Instance.ColorBomb.IsEnabled)
        {
            ColorBombIndicator.SetVisibility(GameManager.Instance.ColorBomb.IsEnabled);
        }

        if (GameManager.Instance.ColorBomb.IsEnabled)
        {
            SetEdgePosition(ColorBombIndicator, GameManager.Instance.ColorBomb.transform.position);
        }
    }

    /// <summary>
    /// Updates remaining time text and remaining time notifications
    /// </summary>
    /// <param name="remainingTime"></param>
    private void UpdateTime(int remainingTime)
    {
        lastVibrationTime++;
        // Formats whole seconds as mm:ss: 125 gives 2 minutes and 5 seconds, shown as 02:05.
        time.text = (Mathf.Floor((remainingTime / 60f)) % 60).ToString("00") + ":" + Mathf.Floor((remainingTime % 60f)).ToString("00");
        if (remainingTimeNotificationIndex < GameManager.Instance.GameValues.RemainingTimeNotifications.Count)
        {
            // Adding 1 makes a warning fire once the integer time reaches its value, so a 10
            // second warning plays at 10; at most one warning advances per call.
            float checkTime = GameManager.Instance.GameValues.RemainingTimeNotifications[remainingTimeNotificationIndex] + 1;
            if (remainingTime < checkTime)
            {
                RemainingTimeAnimator.Play("RemainingTimeAnim", -1, 0);
                remaininTimeText.text = GameManager.Instance.GameValues.RemainingTimeNotifications[remainingTimeNotificationIndex] + "s";
                remainingTimeNotificationIndex++;
            }
        }
    }

    /// <summary>
    /// Calls when application pauses
    /// </summary>
    /// <param name="pause"></param>
    void OnApplicationPause(bool pause)
    {
        // On resume the panels are parked off screen again and slid back in, unless the HUD was
        // hidden.
        if (!pause)
        {
            ResetPosition();
            if (!isUIHiden)
            {
                ShowInGameUI();
            }
        }
    }

    private void SetEdgePosition(PowerUpIndicator indicator, Vector3 position)
    {
        // Screen coordinates are divided by the screen size to get 0 to 1 viewport values.
        Vector3 viewportPos = Camera.main.WorldToScreenPoint(position);
        viewportPos.x = viewportPos.x / Screen.width;
        viewportPos.y = viewportPos.y / Screen.height;
        viewportPos.z = 0;
        // A pickup off screen pins the indicator to the nearest edge, lifted 0.1 before clamping,
        // so (1.3, 0.5) becomes (1, 0.6). An on-screen pickup moves the anchor to (-0.5, -0.5),
        // outside the canvas.
        if (viewportPos.x < 0 || viewportPos.x > 1 || viewportPos.y < 0 || viewportPos.y > 1)
        {
            viewportPos.x = Mathf.Clamp01(viewportPos.x);
            viewportPos.y = Mathf.Clamp01(viewportPos.y + 0.1f);
        }
        else
        {
            viewportPos.y = -0.5f;
            viewportPos.x = -0.5f;
        }
        indicator.SetAnchor(viewportPos);
    }
}
