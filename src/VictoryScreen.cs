/*
 * Victory screen. Each time it is shown, it counts a completed game and listens for the game
 * result, which fills the percentage bar and text and starts the shine animation and particles.
 * The share button hides the character UI, captures a screenshot with the result's name and
 * percentage once per showing, and shares it to Instagram. Later presses in the same showing reuse
 * the captured texture.
 */
using DalraVo.TransportLayer;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class VictoryScreen : UIScreen
{
    public Button ContinueButton;
    public Button ShareButton;
    public Animator Animator;
    public Image Progress;
    public TextMeshProUGUI PercentageText;
    public GameObject ParticleContainer;
    public GameObject characterArrow;
    public CanvasGroup CanvasGroup;

    private InGameLeaderboardData data;
    private bool isScreenshotCaptured;

    private void Start()
    {
        // Continue is wired directly to clearing all players in GameManager.
        ContinueButton.onClick.AddListener(GameManager.Instance.ClearAllPlayers);
        ShareButton.onClick.AddListener(ShareVictoryOnInstagram);
    }


    protected override void ShowScreen()
    {
        GameManager.OnGameResult += SetResult;
        isScreenshotCaptured = false;

        //Send app tracking analytic event
        DataManager.TotalCompletedGameCount++;
        AppTrackingAnalyticUtility.TotalCompletedGameEvent(DataManager.TotalCompletedGameCount);
    }

    protected override void HideScreen()
    {
        GameManager.OnGameResult -= SetResult;
        ParticleContainer.SetActive(false);
        isScreenshotCaptured = false;
    }

    private void SetResult(InGameLeaderboardData[] data)
    {
        // Only the first entry is read; it also supplies the name and percentage used for sharing.
        // For example, percentage 42.36 shows "42.4%" and fills the bar to 0.4236.
        this.data = data[0];
        PercentageText.text = data[0].percentage.ToString("F1") + "%";
        Progress.fillAmount = data[0].percentage / 100f;
        Progress.color = data[0].color.Color;
        Animator.Play("VictoryShineIn", -1, 0);
        ParticleContainer.SetActive(true);
    }

    private void ShareVictoryOnInstagram()
    {
        foreach (var character in GameManager.Instance.Characters)
        {
            character.CharacterUiController.gameObject.SetActive(false);
        }

        characterArrow.SetActive(false);
        ShareButton.interactable = false;

        var texture = CaptureScreenshot.instance.ScreenshotWithDataTexture;
        // Captures when nothing was captured in this showing or the texture is missing; the flag
        // resets on show and hide.
        if (!isScreenshotCaptured || texture == null)
        {
            // The canvas group is made transparent while the screenshot is taken and restored in
            // the callback.
            CanvasGroup.alpha = 0;
            // The percentage is truncated to an integer, so 87.9 becomes 87.
            CaptureScreenshot.instance.TakeScreeshotWithData(data.name, (int) data.percentage, () =>
            {
                // Sharing and restoring the hidden UI happen only once the capture has produced a
                // texture.
                if (CaptureScreenshot.instance.ScreenshotWithDataTexture != null)
                {
                    CanvasGroup.alpha = 1;
                    isScreenshotCaptured = true;

                    TransportLayer.ShareMediaManager.ShareOnInstagram(
                        "Choose...",
                        "Hey! Check out #slimesio. I've got a victory! " +
                        Utilities.GetStorePageUrl(),
                        CaptureScreenshot.instance.ScreenshotWithDataTexture,
                        InstagramShareType.FEED);

                    ShareButton.interactable = true;
                    foreach (var character in GameManager.Instance.Characters)
                    {
                        character.CharacterUiController.gameObject.SetActive(true);
                    }

                    characterArrow.SetActive(true);
                    AppTrackingAnalyticUtility.ShareVictoryEvent();
                }
            });
        }
        else
        {
            TransportLayer.ShareMediaManager.ShareOnInstagram(
                "Choose...",
                "Hey! Check out #slimesio. I've got a victory! " +
                Utilities.GetStorePageUrl(),
                CaptureScreenshot.instance.ScreenshotWithDataTexture,
                InstagramShareType.FEED);

            ShareButton.interactable = true;
            foreach (var character in GameManager.Instance.Characters)
            {
                character.CharacterUiController.gameObject.SetActive(true);
            }

            characterArrow.SetActive(true);
            AppTrackingAnalyticUtility.ShareVictoryEvent();

        }

        // Sent on every press, right away, without waiting for the capture callback.
        AnalyticUtility.SendEvent("UI_Button_Victory_Share");
        AnalyticUtility.LogUI_ButtonEvent("Victory", "Share");
    }


}
