/*
 * Skin selector popup. Show plays the in animation. The close button and the background both start
 * Hide, which plays the out animation, waits one frame plus its clip length, and then deactivates
 * the popup. isAnimationPlaying ignores taps while it closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SkinsPopUp : MonoBehaviour
{
    public Animator popUpAnimator;
    public Button Close;
    public Button Background;

    private WaitForEndOfFrame wfef = new WaitForEndOfFrame();

    private bool isAnimationPlaying;

    private void Start()
    {
        Close.onClick.AddListener(Handle_Close);
        Background.onClick.AddListener(Handle_Close);
    }

    public void Show()
    {
        popUpAnimator.Play("SkinSelectorIn", -1, 0);
    }

    private void Handle_Close()
    {
        if (!isAnimationPlaying)
        {
            StartCoroutine(Hide());
        }
    }

    private IEnumerator Hide()
    {
        isAnimationPlaying = true;
        popUpAnimator.Play("SkinSelectorOut", -1, 0);
        yield return wfef;
        yield return new WaitForSeconds(popUpAnimator.GetCurrentAnimatorStateInfo(0).length);
        isAnimationPlaying = false;
        this.gameObject.SetActive(false);
    }
}
