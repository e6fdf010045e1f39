using System;
using System.Collections;
using TMPro;
using UnityEngine;

/// <summary>
/// Takes the screenshots shared on Instagram: a skin posed on SkinPose, and the victory shot with the
/// winner's name and share written on it.
/// </summary>
public class CaptureScreenshot : MonoBehaviour
{
    public static CaptureScreenshot instance;

    public SkinPoseScript SkinPose;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI PercentageText;

    public Texture2D SkinshotTexture;
    public Texture2D ScreenshotWithDataTexture;

    private WaitForEndOfFrame wfef = new WaitForEndOfFrame();

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// The texture is named after the skin, so a later share of the same skin reuses it.
    /// </summary>
    public void TakeSkinShoot(SkinData skin, Action onCaptured)
    {
        SkinPose.gameObject.SetActive(true);
        SkinPose.Init(skin);
        StartCoroutine(Capture(SkinPose.gameObject, texture =>
        {
            texture.name = skin.SkinName;
            SkinshotTexture = texture;
        }, onCaptured));
    }

    public void TakeScreeshotWithData(string name, int percentage, Action onCaptured)
    {
        NameText.text = name;
        PercentageText.text = percentage + "%";
        NameText.gameObject.SetActive(true);
        PercentageText.gameObject.SetActive(true);
        StartCoroutine(Capture(null, texture =>
        {
            texture.name = NameText.text + " " + PercentageText.text;
            ScreenshotWithDataTexture = texture;
            NameText.gameObject.SetActive(false);
            PercentageText.gameObject.SetActive(false);
        }, onCaptured));
    }

    /// <summary>
    /// Reads the screen once the frame is drawn, then hides what was shown only for the shot.
    /// </summary>
    private IEnumerator Capture(GameObject shownForShot, Action<Texture2D> keep, Action onCaptured)
    {
        yield return wfef;
        keep(ScreenCapture.CaptureScreenshotAsTexture());
        if (shownForShot != null)
        {
            shownForShot.SetActive(false);
        }
        onCaptured?.Invoke();
    }
}
