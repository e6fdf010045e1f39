/*
 * Runs one round at a time and owns the state shared across it: the character list, the painted
 * map and the reused leaderboard entries. Awake makes this the single instance, loads nicknames,
 * sets the frame rate and wires up analytics, ads and the player-death hook. Start builds the
 * character array with the player first. StartGame launches StartGameRoutine, which spawns
 * everyone, counts down, then once per second reads each character's painted percentage and sorts
 * and broadcasts the leaderboard. The round stops on time-out, a cleared running flag or a dead
 * second place, and EndGame then records scores and picks the victory or plain ending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using PaintIn3D;
using System;
using MoreMountains.NiceVibrations;
using DalraVo.TransportLayer;
using System.Linq;
using DalraVo.TransportLayer.Models;

public class GameManager : MonoBehaviour
{

    private static GameManager instance;
    public static GameManager Instance { get { return instance; } }


    public static Action<int> OnGameRemainingTimeChanged;
    public static Action OnGameStarted;
    public static Action OnGameReady;
    public static Action OnGameEnded;
    public static Action OnVictory;
    public static Action OnPlayerHasKill;
    public static Action<InGameLeaderboardData[]> OnLeaderboardDataUpdated;
    public static Action<InGameLeaderboardData[]> OnGameResult;


    [SerializeField]
    private GameValues gameValues;
    public GameValues GameValues { get { return gameValues; } }

    public ColorStore ColorStore;
    public SkinStore SkinStore;

    [SerializeField]
    private P3dPaintableTexture paintableTexturePrefab;
    private P3dPaintableTexture paintableTexture;
    public P3dPaintableTexture PaintableTexture {get{return paintableTexture;}}

    public PlayerCharacter PlayerCharacter;

    private int playerCount;
    public int PlayerCount
    {
        get { return playerCount; }
        set { playerCount = value; }
    }

    private float totalPaintableAreaCount = 1;
    private Character[] characters;
    public Character[] Characters
    {
        get { return characters; }
    }
    private InGameLeaderboardData[] cachedInGameLeaderboardData;

    private WaitForSeconds wf1sec = new WaitForSeconds(1f);
    
    private bool isGameRunning;
    public bool IsGameRunning
    {
        get { return isGameRunning; }
        set { isGameRunning = value; }
    } 

    Coroutine SessionLengthCalculatorRoutine;    
    Coroutine gameCoroutine;

    public PowerUp SpeedBoost;
    public PowerUp ColorBomb;

    public MatrixBuilder MatrixBuilder;
    string lastTime = "None";

    public float MapScale
    {
        get { return paintableTexturePrefab.transform.localScale.x; }
    }
    public float GameDuration
    {
        get { return RemoteSettingsUtility.Instance.GeneralConfig.gameConfig.gameDuration; }
    }
    public float RespawnWaitTime
    {
        get { return RemoteSettingsUtility.Instance.GeneralConfig.gameConfig.respawnDuration; }
    }


    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            // Returning here keeps a duplicate from subscribing to the player and session events a
            // second time.
            return;
        }

        MMVibrationManager.iOSInitializeHaptics();

        TextAsset textAsset = Resources.Load<TextAsset>("nickNames");
        // Splitting on both CR and LF with empty entries removed keeps CRLF line endings from
        // producing blank names.
        gameValues.names = textAsset.text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        PlayerCharacter.ParticleSystem.Play();

        // Unity ignores targetFrameRate while vSync is on, so vSync is turned off first.
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = 60;

        // MapScale is truncated to an int here, so a prefab scale of 40.7 gives 40.
        MatrixBuilder = new MatrixBuilder(1024, (int)MapScale);

        PlayerCharacter.OnDie += OnPlayerDead;

        AdUtility.BannerdUnitId = TransportLayer.MoPubAdManagerConfig.BannerAdUnits[0].id;
        AdUtility.InterstitalAdUnitId = TransportLayer.MoPubAdManagerConfig.InterstitialAdUnits[0].id;
        AdUtility.RewardedAdUnitId =  TransportLayer.MoPubAdManagerConfig.RewardedAdUnits[0].id;

        SessionCounter.OnSessionCountChanged += HandleSessionChange;
        TransportLayer.AdManager.OnInterstitialShowEvent += AdUtility.HandleInterstitialAdShow;
        TransportLayer.AdManager.OnRewardedVideoShowEvent += AdUtility.HandleRewardedAdShow;
        TransportLayer.AppTrackingManager.OnInitialized += HandleAppTrackingInitialize;

        if (SessionLengthCalculatorRoutine == null)
        {
            SessionLengthCalculatorRoutine = StartCoroutine(SessionLengthCalculator());
        }
    }


    private void Start()
    {
        // Slot 0 is the player and the AI characters follow in AIManager's order. The round loop
        // pairs characters[i] with MatrixBuilder.GetPlayerPercentage(i), so this is the order in
        // which percentages are read.
        characters = new Character[1 + AIManager.Instance.AICharacters.Count];
        characters[0] = PlayerCharacter;
        int c = 1;
        foreach (AICharacter item in AIManager.Instance.AICharacters)
        {
            characters[c] = item;
            c++;
        }

        // One entry per character is allocated once and refilled through SetData on each update,
        // so no entries are created during a round.
        cachedInGameLeaderboardData = new InGameLeaderboardData[characters.Length];
        for (int i = 0; i < cachedInGameLeaderboardData.Length; i++)
        {
            cachedInGameLeaderboardData[i] = new InGameLeaderboardData(0, string.Empty, 0, null);
        }

        if (DataManager.NotificationInitializedFirstTime && !TransportLayer.NotificationManager.IsInitialized())
        {
            TransportLayer.Instance.InitializeNotificationManager();
        }
    }

    void HandleAppTrackingInitialize()
    {
        AppTrackingAnalyticUtility.AppSessionEvent();

        // Once the flag is set, this zero-valued seeding of every counter does not run again.
        if (!AppTrackingAnalyticUtility.IsAppTrackingInitializedFirstTime)
        {
            AppTrackingAnalyticUtility.IsAppTrackingInitializedFirstTime = true;
            AppTrackingAnalyticUtility.InterstitialAdCountEvent(0);
            AppTrackingAnalyticUtility.RewardedAdCountEvent(0);
            AppTrackingAnalyticUtility.ActiveDayEvent(0);
            AppTrackingAnalyticUtility.AppTimeEvent(0);
            AppTrackingAnalyticUtility.TotalCompletedGameEvent(0);
            AppTrackingAnalyticUtility.TotalPlayCountEvent(0);
        }
    }

    void HandleSessionChange()
    {
        // A stored time of 0 marks the first session, which records the current time; later
        // sessions report the whole days since then.
        if (DataManager.FirstOpenedDateAsMilliseconds == 0)
        {
            DataManager.FirstOpenedDateAsMilliseconds = Utilities.GetUTCTimeAsMilliseconds();
        }
        else
        {
            AppTrackingAnalyticUtility.ActiveDayEvent(Utilities.ConvertMillisecondsToDays(Utilities.GetUTCTimeAsMilliseconds() - DataManager.FirstOpenedDateAsMilliseconds));
        }

        // Restarting the coroutine resets its local minute count, so AppTimeEvent counts minutes
        // within the current session.
        if (SessionLengthCalculatorRoutine != null)
        {
            StopCoroutine(SessionLengthCalculatorRoutine);
            SessionLengthCalculatorRoutine = StartCoroutine(SessionLengthCalculator());
        }
    }

    IEnumerator SessionLengthCalculator()
    {
        int minCount = 0;
        while (true)
        {
            // Realtime waits keep counting when Time.timeScale is changed or set to zero.
            yield return new WaitForSecondsRealtime(60);
            minCount++;
            AppTrackingAnalyticUtility.AppTimeEvent(minCount);
        }
    }



    public void StartGame(bool startStronger, SkinSettings skinSettings = null)
    {
        // Only one round coroutine may run, so any previous one is stopped before the new one
        // starts.
        if (gameCoroutine != null) StopCoroutine(gameCoroutine);

        if (skinSettings == null)
        {
            skinSettings = SkinStore.GetSelectedSkin();
        }
        gameCoroutine = StartCoroutine(StartGameRoutine(gameValues.GetReadyCountDown, Instance.GameDuration, startStronger, skinSettings));
    }

    private void EndGame(bool fromPause = false)
    {
        // Stopping the loop matters when EndGame is reached from the player's death or a long
        // pause rather than from the loop itself.
        if (gameCoroutine != null) StopCoroutine(gameCoroutine);

        SpeedBoost.gameObject.SetActive(false);
        ColorBomb.gameObject.SetActive(false);

        // Sorted highest percentage first, so slot 0 is the leader for the victory check below.
        Array.Sort(cachedInGameLeaderboardData, ((x, y) => y.percentage.CompareTo(x.percentage)));
        RespawnScreen.Instance.Close();

        foreach (InGameLeaderboardData leaderboard in cachedInGameLeaderboardData)
        {
            if (leaderboard.index == PlayerCharacter.Index)
            {
                ScoreManager.LastScore = leaderboard.percentage;
                if(leaderboard.percentage > ScoreManager.HighScore)
                {
                    ScoreManager.HighScore = leaderboard.percentage;
                    SocialPlatformUtilities.SendBestScore((int)ScoreManager.HighScore);
                    AnalyticUtility.SetScoreDimension((int)ScoreManager.HighScore);
                }

                ScoreManager.TotalKillCount += ScoreManager.LastKillCount;
                if(ScoreManager.LastKillCount > ScoreManager.HighestKillCount)
                {
                    ScoreManager.HighestKillCount = ScoreManager.LastKillCount;
                    SocialPlatformUtilities.SendBestKill(ScoreManager.HighestKillCount);
                    AnalyticUtility.SetKillDimension(ScoreManager.HighestKillCount);
                }

                AnalyticUtility.SendEvent("GD_Player_GameResult_KillCount", ScoreManager.LastKillCount);
                AnalyticUtility.LogGD_PlayerEvent("GameResult", "KillCount", ScoreManager.LastKillCount);
                // Keeps one decimal by truncation, not rounding: 45.678 becomes 456.78, then 456,
                // then 45.6.
                float truncatedScore = (int)(ScoreManager.LastScore * 10f) / 10f;
                AnalyticUtility.SendEvent("GD_Player_GameResult_Score", truncatedScore);
                AnalyticUtility.LogGD_PlayerEvent("GameResult", "Score", truncatedScore);

                break;
            }
        }

        // Victory needs the player in first place, a listener on OnVictory, and an ending not
        // caused by a pause. A pause-triggered end takes the plain path below.
        if (cachedInGameLeaderboardData[0].index == PlayerCharacter.Index && OnVictory != null && !fromPause)
        {
            OnVictory();
            // A player caught in the Kill status is restored to its stored visual scale and last
            // position before the zoom.
            if (PlayerCharacter.Status == CharacterStatus.Kill)
            {
                PlayerCharacter.CharacterVisuals.localScale = PlayerCharacter.visualScale;
                PlayerCharacter.transform.position = PlayerCharacter.lastPosition;
            }
            // The zoom field of view grows with level: level 3 gives 9 + 12 = 21.
            FollowingCamera.Instance.ZoomOnPlayer(9 + (PlayerCharacter.Level * 4));
            AIManager.Instance.SetStatusAll(CharacterStatus.Dead);
            PlayerCharacter.GameEnd();
        }
        else if (OnGameEnded != null || fromPause == true)
        {
            // Characters go Idle now and Dead after DelayedEndGame's 1.2 second wait.
            OnGameEnded?.Invoke();
            PlayerCharacter.SetCharacterStatus(CharacterStatus.Idle);
            AIManager.Instance.SetStatusAll(CharacterStatus.Idle);
            StartCoroutine(DelayedEndGame());
        }

        if (OnGameResult != null)
        {
            OnGameResult(cachedInGameLeaderboardData);
        }

        // Each skin whose unlock condition is now met, with this round's scores counted, is
        // opened.
        foreach (SkinItem item in SkinStoreManager.Instance.Skins)
        {
            if (!item.Opened && item.SkinSettings.IsConditionSatisfied())
            {
                item.OpenItem();
            }
        }

        isGameRunning = false;
    }

    /// <summary>
    /// Ends the round without scoring, result events or skin unlocks, then clears all characters
    /// and returns to the menu.
    /// </summary>
    public void EndGameImmediate()
    {
        if (gameCoroutine != null) StopCoroutine(gameCoroutine);
        RespawnScreen.Instance.Close();
        isGameRunning = false;
        ClearAllPlayers();
    }

    IEnumerator DelayedEndGame()
    {
        yield return new WaitForSeconds(1.2f);
        PlayerCharacter.SetCharacterStatus(CharacterStatus.Dead);
        AIManager.Instance.SetStatusAll(CharacterStatus.Dead);
 
    }

    public void ClearAllPlayers()
    {
        AIManager.Instance.ReturnAll();
        PlayerCharacter.Die();
        UIScreenController.Instance.OpenMenuScreen();
    }

    public void CreateMap()
    {
        // Any previous map instance is destroyed first, so this method leaves exactly one painted
        // map.
        DestroyMap();
        paintableTexture = Instantiate(paintableTexturePrefab, Vector3.zero, Quaternion.identity);
    }
    public void DestroyMap()
    {
        if (paintableTexture != null)
        {
            // DestroyImmediate removes the object in the same frame, before CreateMap instantiates
            // the replacement.
            DestroyImmediate(paintableTexture.gameObject, true);
        }
    }

    void OnPlayerDead()
    {
        // Passes fromPause as false, so a dead player who is still in first place can take the
        // victory path.
        EndGame(false);
    }



    IEnumerator StartGameRoutine(float getReadyCountDown, float gameLength, bool startStronger, SkinSettings skinSettings)
    {
        // Set first so that clearing it elsewhere, as OnApplicationPause does, makes the loop
        // below exit.
        isGameRunning = true;
        OnGameStarted?.Invoke();
        DataManager.TotalPlayCount++;       
        AppTrackingAnalyticUtility.TotalPlayCountEvent(DataManager.TotalPlayCount);

        ScoreManager.LastKillCount = 0;
        CreateMap();
        MatrixBuilder.ClearPercentagesMap();

        SpawnPlayerCharacter(startStronger, skinSettings);
        SpawnAICharacters();

        SpeedBoost.gameObject.SetActive(true);
        SpeedBoost.Relocate();
        ColorBomb.gameObject.SetActive(true);
        ColorBomb.Relocate();
        // The countdown compares an int with a float, so it waits whole seconds rounded up: 3
        // gives three waits, 3.5 gives four.
        for (int i = 0; i < getReadyCountDown; i++)
        {
            yield return wf1sec;
        }
        // All characters switch to Live together, only after the countdown.
        foreach (Character item in characters)
        {
            item.SetCharacterStatus(CharacterStatus.Live);
        }

        yield return new WaitForEndOfFrame();  //Wait to turn off ready and wait to be sure Ui is open

        OnGameReady?.Invoke();

        // Starting one above the whole seconds forces an update on the first frame: with 90
        // seconds, 91 differs from (int)89.98 = 89.
        int currentRemainingSec = (int)gameLength + 1;

        TransportLayer.AdManager.RequestInterstitialAd(AdUtility.InterstitalAdUnitId);


        while (gameLength > 0 && isGameRunning)
        {
            yield return new WaitForEndOfFrame();
            gameLength -= Time.deltaTime;
            // The block below runs only when the whole-second part of the remaining time changes,
            // so about once per second.
            if (currentRemainingSec != (int)gameLength)
            {
                MatrixBuilder.CalculatePercentages(16);

                for (int i = 0; i < characters.Length; i++)
                {
                    float percentage = MatrixBuilder.GetPlayerPercentage(i);
                    characters[i].SetProgressPercentage(percentage);
                    // Every slot is overwritten in character order before sorting, so the order
                    // left by the previous sort does not matter.
                    cachedInGameLeaderboardData[i].SetData(characters[i].Index, characters[i].name, percentage, characters[i].ColorData);
                }

                if (OnLeaderboardDataUpdated != null)
                {
                    Array.Sort(cachedInGameLeaderboardData, ((x, y) => y.percentage.CompareTo(x.percentage)));
                    OnLeaderboardDataUpdated(cachedInGameLeaderboardData);
                }

                currentRemainingSec = (int)gameLength;
                OnGameRemainingTimeChanged?.Invoke(currentRemainingSec);

                // Slot 1 of the leaderboard array is second place when the sort above ran. If that
                // character is dead, the round ends early.
                bool secondFighterIsDead = false;
                for (int i = 0; i < Characters.Length; i++)
                {
                    if (Characters[i].Index == cachedInGameLeaderboardData[1].index && Characters[i].Status == CharacterStatus.Dead)
                    {
                        secondFighterIsDead = true;
                        break;
                    }
                }

                if (secondFighterIsDead)
                {
                    break;
                }
            }
        }  
        EndGame(false);
    }

    void SpawnPlayerCharacter(bool startStronger, SkinSettings skinSettings)
    {
        // The spawn point is uniform in a square of side CurrentAreaSize centred on the origin, at
        // height 0.5.
        float r = Instance.GameValues.CurrentAreaSize/2;
        Vector3 loc = new Vector3(UnityEngine.Random.Range(-r, r), 0.5f, UnityEngine.Random.Range(-r, r));

        SkinData data = null;
        if (skinSettings != null)
        {
            data = skinSettings.SkinData;
        }

        // startStronger passes 4 instead of 1 as Spawn's last argument; the player is given index
        // 0 in both cases.
        if (startStronger)
        {
            PlayerCharacter.Spawn(0, gameValues.PlayerName, loc, ColorStore.GetSelectedColor(), data, 4);
        }
        else
        {
            PlayerCharacter.Spawn(0, gameValues.PlayerName, loc, ColorStore.GetSelectedColor(), data, 1);
        }
        playerCount++;
    }

    void SpawnAICharacters()
    {
        AIManager.Instance.Spawn(GameValues.AICount);
    }

    void OnApplicationPause(bool pause)
    {
        // Pauses outside the game screen are ignored, so lastTime only records pauses during play.
        if (UIScreenController.Instance.CurrentScreenType != UIScreenType.Game)
        {
            return;
        }

        if (!pause)
        {
            if (!lastTime.Equals("None") && UIScreenController.Instance.CurrentScreenType == UIScreenType.Game)
            {
                // Coming back more than 5 seconds after the recorded pause ends the round through
                // the pause path, which skips the victory ending.
                if (DateTime.UtcNow.Subtract(Convert.ToDateTime(lastTime)).TotalSeconds > 5)
                {
                    EndGame(true);
                    isGameRunning = false;
                }
            }
        }
        else
        {
            // The pause moment is stored as a UTC time string and parsed back on resume.
            lastTime = DateTime.UtcNow.ToString();
        }
    }
    public int GetFieldOfViewforLevel(int level)
    {
        // Levels are clamped to the table: negative values use the first entry and values past the
        // end use the last. With five entries, level 7 reads entry 4.
        int fieldOfView = GameValues.CameraFieldOfView[0];
        if (level >= 0 && level < GameValues.CameraFieldOfView.Length)
        {
            fieldOfView = GameValues.CameraFieldOfView[level];
        }
        else if (level >= GameValues.CameraFieldOfView.Length)
        {
            fieldOfView = GameValues.CameraFieldOfView[GameValues.CameraFieldOfView.Length - 1];
        }
        else
        {
            fieldOfView = GameValues.CameraFieldOfView[0];
        }

        return fieldOfView;
    }

}

/// <summary>
/// A mutable leaderboard row. The constructor goes through SetData so that rows can be refilled in
/// place on each update.
/// </summary>
public class InGameLeaderboardData
{
    public int index;
    public string name;
    public float percentage;
    public ColorData color;

    public InGameLeaderboardData(int index, string name, float percentage, ColorData color)
    {
        SetData(index, name, percentage, color);
    }

    public void SetData(int index, string name, float percentage, ColorData color)
    {
        this.index = index;
        this.name = name;
        this.percentage = percentage;
        this.color = color;
    }
}
