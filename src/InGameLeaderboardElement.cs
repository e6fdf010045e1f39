using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class InGameLeaderboardElement : MonoBehaviour
{
    [SerializeField]
    Text nameText;
    [SerializeField]
    Text percentageText;
    [SerializeField]
    Image colorImage;

    /// <summary>
    /// Index value of player(playerIndex is not same with rank!)
    /// </summary>
    public int playerIndex;

    /// <summary>
    /// rect transform component
    /// </summary>
    private RectTransform rectTransform;

    /// <summary>
    /// Initial position of element
    /// </summary>
    float initialPos;

    /// <summary>
    /// Current percentage
    /// </summary>
    int percentage;

    /// <summary>
    /// The X captured here is the resting position that Reset and GetBack return to, so it must be
    /// read before any tween moves the element.
    /// </summary>
    void Awake()
    {
        rectTransform = gameObject.GetComponent<RectTransform>();
        initialPos = rectTransform.localPosition.x;
    }

    /// <summary>
    /// Moves element to initial position
    /// </summary>
    public void Reset()
    {
        rectTransform.localPosition = new Vector2(initialPos, rectTransform.localPosition.y);
    }

    /// <summary>
    /// Updates value of leaderboara element
    /// </summary>
    /// <param name="data"></param>
    public void SetValues(InGameLeaderboardData data)
    {
        // Skips redundant updates when the same player is shown with the same whole-number
        // percentage; a change only in the decimal place is therefore not redrawn.
        if (data.color == null || playerIndex == data.index && percentage == (int)data.percentage)
        {
            return;
        }

        percentage = (int)data.percentage;
        nameText.text = data.name;
        percentageText.text = data.percentage.ToString("F1") + '%';
        colorImage.color = data.color.Color;
        // A different player taking this slot slides the element out by its own width and back
        // over 0.15 s each, marking the rank change.
        if (playerIndex != data.index)
        {
            playerIndex = data.index;
            transform.DOLocalMoveX(rectTransform.rect.width, 0.15f).OnComplete(GetBack);
        }
    }

    private void GetBack()
    {
        transform.DOLocalMoveX(initialPos, 0.15f);
    }
}
