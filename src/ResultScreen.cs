/*
 * Fills the end-of-game scoreboard. ShowScreen subscribes SetResult to GameManager.OnGameResult
 * and counts one more completed game; HideScreen unsubscribes. SetResult fills the items in
 * leaderboard order, marks the local player's row and its placement text, and hides unused items.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DalraVo.TransportLayer;

public class ResultScreen : UIScreen
{
    public TextMeshProUGUI PlacementText;
    public ScoreBoardItem[] Items;
    public Animator Animator;
    public Button ContinueButton;

    /// <summary>
    /// Indexed by leaderboard position, so the placement text covers ranks one to ten.
    /// </summary>
    readonly string[] rankToText = new string[] { "First", "Second", "Third", "Fourth", "Fifth", "Sixth", "Seventh", "Eigthth", "Nineth", "Tenth" };

    void Start()
    {
        // Assumes GameManager.Instance already exists when this Start runs.
        ContinueButton.onClick.AddListener(GameManager.Instance.ClearAllPlayers);
    }

    protected override void ShowScreen()
    {
        GameManager.OnGameResult += SetResult;
        DataManager.TotalCompletedGameCount++;
        AppTrackingAnalyticUtility.TotalCompletedGameEvent(DataManager.TotalCompletedGameCount);
    }

    protected override void HideScreen()
    {
        GameManager.OnGameResult -= SetResult;
    }

    private void SetResult(InGameLeaderboardData[] data)
    {
        int i = 0;
        foreach (var item in data)
        {
            // Entries beyond the number of scoreboard items are dropped.
            if (i >= Items.Length)
            {
                break;
            }

            Items[i].gameObject.SetActive(true);
            Items[i].Position = i + 1;
            Items[i].UserName = item.name;
            Items[i].Percentage = item.percentage;
            Items[i].UserColor = item.color;
            if (item.index == GameManager.Instance.PlayerCharacter.Index)
            {
                Items[i].IsUser = true;
                PlacementText.text = rankToText[i] + " Place";
            }
            else
            {
                Items[i].IsUser = false;
            }

            i++;
        }

        // Continues from where the fill loop stopped. Four entries and six items hide items 4 and
        // 5.
        for (; i < Items.Length; i++)
        {
            Items[i].gameObject.SetActive(false);
        }

        Animator.Play("ScoreBoardIn", -1, 0);;
    }
}
