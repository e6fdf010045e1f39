/*
 * Singleton that keeps one screen active at a time. ChangeCanvas hides the previously opened
 * screen object, shows the new one and moves the current screen type into the previous one.
 * GameManager start, end and victory events drive the game, result and victory screens. The result
 * screen is layered over the game screen for a short transition before the game screen is hidden.
 * The class also offers a timed lock on a CanvasGroup's interactivity.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIScreenController : MonoBehaviour
{
    public MenuScreen menuScreen;
    public GameScreen gameScreen;
    public ResultScreen resultScreen;
    public VictoryScreen victoryScreen;
    public SkinScreen skinScreen;
    public CongratsScreen congratsScreen;

    private static UIScreenController instance;
    private UIScreenType previousScreenType;
    private UIScreenType currentScreenType;
    private GameObject openedScreen;

    public CanvasScaler _CanvasScaler;

    public static UIScreenController Instance { get { return instance; } }
    public UIScreenType PreviousScreenType { get { return previousScreenType; } }
    public UIScreenType CurrentScreenType { get { return currentScreenType; } }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // Only a duplicate instance is destroyed; the code after this still runs for it and
            // subscribes it to the GameManager events until OnDestroy removes them.
            Destroy(gameObject);
        }

        GameManager.OnGameStarted += OpenGameScreen;
        GameManager.OnGameEnded += ReplaceGameWithResult;
        GameManager.OnVictory += OpenVictoryScreen;
    }

    private void OnDestroy()
    {
        GameManager.OnGameStarted -= OpenGameScreen;
        GameManager.OnGameEnded -= ReplaceGameWithResult;
        GameManager.OnVictory -= OpenVictoryScreen;
    }

    private void Start()
    {
        // Runs before OpenMenuScreen chooses the first screen.
        SkinStoreManager.Instance.DailyPlayCalculation();
        OpenMenuScreen();
    }

    public void ChangeCanvas(UIScreenType type, GameObject screenObject)
    {
        previousScreenType = currentScreenType;
        currentScreenType = type;

        // Reopening the same screen deactivates and then reactivates it, so its OnDisable and
        // OnEnable run again.
        if (openedScreen != null)
        {
            openedScreen.SetActive(false);
        }

        // A null screenObject only hides the current screen and clears openedScreen.
        if (screenObject != null)
        {
            screenObject.SetActive(true);
        }

        openedScreen = screenObject;
    }

    private IEnumerator DisableUIInteractionRoutine(float seconds, CanvasGroup canvasGroup)
    {
        canvasGroup.interactable = false;
        // Uses real time, so the lock lasts the same even when the time scale changes.
        yield return new WaitForSecondsRealtime(seconds);
        canvasGroup.interactable = true;

    }

    public void OpenMenuScreen()
    {
        // Queued skins route to the congrats screen instead of the menu.
        if (SkinStoreManager.Instance.SkinQueue.Count > 0)
        {
            Instance.OpenCongratsScreen();
        }
        else
        {
            ChangeCanvas(UIScreenType.Menu, menuScreen.gameObject);
        }
    }

    public void OpenSkinScreen()
    {
        ChangeCanvas(UIScreenType.Skin, skinScreen.gameObject);
    }

    public void OpenGameScreen()
    {
        ChangeCanvas(UIScreenType.Game, gameScreen.gameObject);
    }

    public void ReplaceGameWithResult()
    {
        // Bypasses ChangeCanvas so both screens are visible together; previousScreenType is not
        // updated.
        resultScreen.gameObject.SetActive(true);
        StartCoroutine(ResultScreenTransition());
    }

    public void OpenResultScreen()
    {
        ChangeCanvas(UIScreenType.Result, resultScreen.gameObject);
    }

    public void OpenVictoryScreen()
    {
        ChangeCanvas(UIScreenType.Victory, victoryScreen.gameObject);
    }

    public void OpenCongratsScreen()
    {
        ChangeCanvas(UIScreenType.Congrats, congratsScreen.gameObject);
    }

    IEnumerator ResultScreenTransition()
    {
        currentScreenType = UIScreenType.Result;
        // Uses scaled time. After 1.2 seconds the game screen is hidden, and the result screen
        // becomes the one ChangeCanvas will hide next.
        yield return new WaitForSeconds(1.2f);
        gameScreen.gameObject.SetActive(false);
        openedScreen = resultScreen.gameObject;
    }

    public void DisableUIInteraction(float seconds, CanvasGroup canvasGroup)
    {
        // Overlapping calls each run their own timer, and each one re-enables the group when it
        // ends.
        StartCoroutine(DisableUIInteractionRoutine(seconds, canvasGroup));
    }

}
