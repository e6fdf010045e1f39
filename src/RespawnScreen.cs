/*
 * Shows who killed the player and counts down to respawn. Show writes the killer's name in its
 * colour, fills the bar, plays Open and starts a per-second countdown coroutine, while Update
 * drains the bar over the given time. Close plays the close animation, stops the countdown and
 * turns grayscale on, but only while the screen is open. The Awake that runs last sets the static
 * Instance.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class RespawnScreen : MonoBehaviour
{
    #region Variables
    private static RespawnScreen _instance;   
    public Text KilledBy;
    public TextMeshProUGUI TimeCounter;
    public Image ProgressBar;
    public Animator RespawnAnim;
    public Button ReturnToMenu;

    private string _killedBy = "You have been splashed by";
    private string _respawnTitle = "Reborn in";

    private float _time;
    private float barIncreaseRatio;
    private bool isOpen;
    private IEnumerator timeCounter;

    private WaitForSeconds wfs = new WaitForSeconds(1f);
    #endregion Variables

    public static RespawnScreen Instance
    {
        get { return _instance; }
    }

    #region Monobehavior Methods
    private void Awake()
    {
        _instance = this;
        // Created here so Close has a non-null enumerator to stop even if Show was never called.
        timeCounter = TimeCounterAnim();
        ReturnToMenu.onClick.AddListener(Handle_Return2Menu);
    }

    private void Update()
    {
        if (isOpen)
        {
            if (ProgressBar.fillAmount > 0)
            {
                // For a time of 3 s at 60 fps, each frame removes about 0.0167/3 ≈ 0.0056, so the
                // bar empties after about three seconds. fillAmount is clamped at 0.
                barIncreaseRatio = (Time.deltaTime / _time);
                ProgressBar.fillAmount -= barIncreaseRatio;
            }
        }
    }
    #endregion Monobehavior Methods

    #region Methods
    public void Show(string killedBy, Color color, float time)
    {
        isOpen = true;
        string color2Hex = ColorUtility.ToHtmlStringRGBA(color);
        // ToHtmlStringRGBA gives eight hex digits, such as FF0000FF for opaque red, which become
        // the rich-text colour tag.
        KilledBy.text = string.Format("{0}\n<color=#{1}>{2}</color>", _killedBy, color2Hex, killedBy);
        _time = time;
        ProgressBar.fillAmount = 1;
        RespawnAnim.Play("Open", -1, 0);
        timeCounter = TimeCounterAnim();
        StartCoroutine(timeCounter);
    }

    public void Close()
    {
        if (isOpen)
        {
            RespawnAnim.Play("Close", -1, 0);
            StopCoroutine(timeCounter);
            Grayscale.Instance.SetGrayScale(true);
            isOpen = false;
        }
    }

    IEnumerator TimeCounterAnim()
    {
        // A time of 3 gives tempTime 4, so the loop shows 3, 2, 1 and 0 for one second each and
        // then stops. A time of 2.5 truncates to 3 and shows 2, 1, 0.
        int tempTime = (int)(_time + 1);
        while (true)
        {
            tempTime -= 1;
            TimeCounter.text = string.Format(_respawnTitle + "  <size=200>{0}", tempTime.ToString());
            yield return wfs;

            if (tempTime == 0)
                break;
        }
    }
    #endregion Methods

    #region Events
    private void Handle_Return2Menu()
    {
        UIScreenController.Instance.gameScreen.HideInGameUI();
        GameManager.Instance.EndGameImmediate();
        AnalyticUtility.SendEvent(AnalyticUtility.RespawnQuit);
        AnalyticUtility.LogUI_ButtonEvent("Respawn", "Quit");
    }
    #endregion
}
