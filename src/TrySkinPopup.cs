/*
 * Popup for trying a locked skin: ShowScreen plays the show animation and spins the wheel after
 * one second. Without a loaded rewarded video, the wheel stops near 320–334 degrees and the game
 * starts with the skin. With a video, the wheel stops elsewhere and the ad is shown; a reward then
 * starts the game, and any other result closes the popup.
 */
using System.Collections;
using DalraVo.TransportLayer;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TrySkinPopup : MonoBehaviour
{
    public Animator Animator;
    public RectTransform WheelTransform;

    public bool TryButtonClicked
    {
        // Stored in PlayerPrefs as 0 or 1, so it persists between sessions and defaults to false.
        get { return PlayerPrefs.GetInt("TryButtonClicked", 0) == 1; }
        set { PlayerPrefs.SetInt("TryButtonClicked", value ? 1 : 0); }
    }


    private SkinSettings m_SkinSettings;
    private bool m_IsFree;
    private WaitForSeconds m_WaitForFreeAnim = new WaitForSeconds(5f);
    private WaitForEndOfFrame m_WaitForEndOfFrame = new WaitForEndOfFrame();

    [SerializeField]
    private CanvasGroup m_CanvasGroup;

    private float Dist;

    private void OnEnable()
    {
        // Subscribed only while enabled, so a hidden popup ignores ad results; the deactivation in
        // StartGameWithSkin unsubscribes it.
        TransportLayer.AdManager.OnRewardedVideoShowEvent += AdManager_OnTryAdWatched;
    }

    private void OnDisable()
    {
        TransportLayer.AdManager.OnRewardedVideoShowEvent -= AdManager_OnTryAdWatched;
    }

    public void ShowScreen(SkinSettings skin)
    {
        // Activating first is needed both for the coroutine to start and for OnEnable to
        // subscribe.
        gameObject.SetActive(true);
        m_SkinSettings = skin;

        Animator.Play("Show", -1, 0f);
        StartCoroutine(StartAnimationDelay(1f));
    }

    private IEnumerator StartAnimationDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        Spin(!TransportLayer.AdManager.HasRewardedVideo(AdUtility.RewardedAdUnitId));
    }

    private void Spin(bool free = false)
    {
        m_IsFree = free;

        if (m_IsFree)
        {
            StartFree();
        }
        else
        {
            StartAd();
        }
    }

    private void StartFree()
    {
        RotateWheel(Random.Range(320, 335), 4f, () => { StartGameWithSkin(); });
    }

    private void StartAd()
    {
        // Availability is checked again because it may have changed during the one-second delay;
        // if the video is gone, the free path runs.
        if (TransportLayer.AdManager.HasRewardedVideo(AdUtility.RewardedAdUnitId))
        {
            // The target is 1 to 9 times 1 to 29, which gives 1 to 261 degrees, away from the free
            // range.
            RotateWheel(Random.Range(1, 10) * Random.Range(1, 30), 4f, () =>
            {
                UIScreenController.Instance.DisableUIInteraction(2f, m_CanvasGroup);
                TransportLayer.AdManager.ShowRewardedVideo(AdUtility.RewardedAdUnitId,
                    AdUtility.Rewarded.TrySkin.ToString());
            });
        }
        else
        {
            RotateWheel(Random.Range(320, 335), 4f, () => { StartGameWithSkin(); });
        }
    }

    private void StartGameWithSkin()
    {
        gameObject.SetActive(false);
        GameManager.Instance.StartGame(false, m_SkinSettings);
    }

    private void RotateWheel(int finishAngle, float duration, System.Action OnComplete)
    {
        float currentAngle = UnityEngine.Random.Range(0, 360);

        WheelTransform.eulerAngles = new Vector3(0f, 0f, currentAngle);

        // Subtracting 1800 adds five full turns. For example, finishAngle 325 gives a target of
        // -1475 degrees, reached with a cubic slow-down.
        WheelTransform.DORotate(new Vector3(0, 0, finishAngle - 1800), duration, RotateMode.FastBeyond360)
            .SetEase(Ease.OutCubic).OnComplete(() => { OnComplete.Invoke(); });
    }

    private void AdManager_OnTryAdWatched(string adUnitId, string from, AdResult result)
    {
        // Only results tagged with this popup's placement name are handled.
        if (from.Equals(AdUtility.Rewarded.TrySkin.ToString()))
        {
            if (result == AdResult.REWARD)
            {
                AnalyticUtility.SendEvent("AD_Try");
                AnalyticUtility.LogUI_PopupEvent("AD_Try", string.Empty);

                StartGameWithSkin();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
