/*
 * Settings popup. Start wires the buttons, hides the vibration toggle on devices that lack
 * vibration, syncs its icon, and shows the GDPR button only when the GDPR service exists and
 * reports compliance. Show plays the in animation. The close button and the background both run
 * Hide, which plays the out animation, waits for its length and deactivates the popup.
 * isAnimationPlaying drops repeated close taps meanwhile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SettingsPopUp : MonoBehaviour
{
    public Button closeSettings;
    public Button openGDPR;
    public Button vibration;
    public Button rankings;
    public Sprite vibrationON;
    public Sprite vibrationOFF;
    public Sprite vibrationONPushed;
    public Sprite vibrationOFFPushed;
    public Button settingsBackground;

    private WaitForEndOfFrame wfef = new WaitForEndOfFrame();

    public Animator popUpAnimator;

    private bool isAnimationPlaying;

    public void Start()
    {
        if (!SystemInfo.supportsVibration)
        {
            vibration.gameObject.SetActive(false);
        }

        closeSettings.onClick.AddListener(Handle_CloseSettings);
        settingsBackground.onClick.AddListener(Handle_CloseSettings);
        openGDPR.onClick.AddListener(Handle_OpenGDPR);
        rankings.onClick.AddListener(Handle_Rankings);
        vibration.onClick.AddListener(Handle_Vibration);

        UpdateVibrationImages();

        // The instance is checked for null before IsCompliant is called. This code never hides the
        // GDPR button, so when it stays hidden depends on its initial state.
        if (DalraVo.GDPRService.GDPRService.GetInstance() != null && DalraVo.GDPRService.GDPRService.GetInstance().IsCompliant())
        {
            openGDPR.gameObject.SetActive(true);
        }
    }

    public void Show()
    {
        popUpAnimator.Play("PopUpBottomIn", -1, 0);
    }

    private void Handle_CloseSettings()
    {
        if (!isAnimationPlaying)
        {
            StartCoroutine(Hide());
        }
    }

    private void Handle_OpenGDPR()
    {
        DalraVo.GDPRService.GDPRService.GetInstance().ShowSettings();
    }

    private void Handle_Rankings()
    {
        SocialPlatformUtilities.ShowLeaderboard();
    }

    private void Handle_Vibration()
    {
        // Toggles between 0 and 1. Any other stored value is left as is, and the icon then stays
        // unchanged.
        if (SettingsManager.Vibration == 0)
        {
            SettingsManager.Vibration = 1;
        }
        else if (SettingsManager.Vibration == 1)
        {
            SettingsManager.Vibration = 0;
        }
        UpdateVibrationImages();
    }

    private void UpdateVibrationImages()
    {
        SpriteState state = new SpriteState();
        // The current sprite state is copied so only the pressed sprite changes and the other
        // transition sprites are kept.
        state = vibration.spriteState;
        // A value of 1 shows the OFF sprites and a value of 0 the ON sprites.
        if (SettingsManager.Vibration == 1)
        {
            vibration.GetComponent<Image>().sprite = vibrationOFF;
            state.pressedSprite = vibrationOFFPushed;
            vibration.spriteState = state;
        }
        else if (SettingsManager.Vibration == 0)
        {
            vibration.GetComponent<Image>().sprite = vibrationON;
            state.pressedSprite = vibrationONPushed;
            vibration.spriteState = state;
        }
    }

    private IEnumerator Hide()
    {
        isAnimationPlaying = true;
        popUpAnimator.Play("PopUpBottomOut", -1, 0);
        // Waiting one frame lets the animator enter PopUpBottomOut before its clip length is read.
        yield return wfef;
        yield return new WaitForSeconds(popUpAnimator.GetCurrentAnimatorStateInfo(0).length);
        isAnimationPlaying = false;
        this.gameObject.SetActive(false);
    }
}
