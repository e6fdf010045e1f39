/*
 * Drives the floating name, level and progress bar above one character, and reacts to game events
 * for it. OnEnable hooks the owner's level-up and spawn events plus the static kill and
 * leaderboard events from GameManager, and OnDisable removes the same four. CharacterSpawned
 * resets the bar and sets the scale values that ProgressBarUpdate reads every frame.
 * CharacterLevelIncreased later shrinks the bar's maximum width, reveals a finished piece and
 * enlarges the whole label. Until the first spawn, Update leaves the bar alone.
 */
using System.Collections.Generic;
using System;
using MoreMountains.NiceVibrations;
using UnityEngine;
using TMPro;
using DalraVo.TransportLayer;

public class CharacterUiController : MonoBehaviour
{
    public Character owner;
    
    public TextMesh Name;
    public TextMesh Level;
    public TextMeshProUGUI killCountText;

    public SpriteRenderer ProgressBar;
    public SpriteRenderer [] ProgressPieces;

    public Animator haveKillAnim;

    private TextSize textSize;

    /// <summary>
    /// Bar width at the first level when progress equals that level's threshold. Each level-up
    /// takes barScaleDecreaseRatio off it, so the width goes 4.32, then 4.02, then 3.72.
    /// </summary>
    private float initialBarScaleMax = 4.32f;
    private float targetBarScale;
    private float targetPercentege;
    private float diff4Scale;
    private float barScaleDecreaseRatio = 0.3f;
    private List<int> levelData;

    

    bool spawned;

    private void OnEnable()
    {
        owner.onLevelIncreased += CharacterLevelIncreased;
        GameManager.OnLeaderboardDataUpdated += LeaderboardUpdated;
        owner.onSpawned += CharacterSpawned;
        GameManager.OnPlayerHasKill += CharacterHasKill;
    }

    private void OnDisable()
    {
        owner.onLevelIncreased -= CharacterLevelIncreased;
        GameManager.OnLeaderboardDataUpdated -= LeaderboardUpdated;
        owner.onSpawned -= CharacterSpawned;
        GameManager.OnPlayerHasKill -= CharacterHasKill;
    }

    void Awake()
    {
        levelData = GameManager.Instance.GameValues.LevelScores;
        // Sorting order 1 draws both text meshes after renderers left at order 0 in the same
        // sorting layer.
        Name.transform.GetComponent<MeshRenderer>().sortingOrder = 1;
        Level.transform.GetComponent<MeshRenderer>().sortingOrder = 1;
        
        textSize = new TextSize(Name);
    }

    void Update()
    {
        // The bar stops animating once the level goes past the number of entries in LevelScores.
        if (spawned && owner.Status != CharacterStatus.Dead && levelData.Count >= owner.Level)
        {
            ProgressBarUpdate();
        }
    }

    void SetCharacterNameAndLevelText()
    {
        Name.text = textSize.Truncate(owner.Name, 1.8f);
        Level.text = string.Format("lv. " + owner.Level,0);
    }

    void ProgressBarUpdate()
    {
        // targetPercentege + diff4Scale equals targetPercentege / targetBarScale, so x = progress
        // * targetBarScale / threshold. With a threshold of 10 and a scale of 4.32, 5 percent
        // progress gives x = 2.16, half the full width.
        float x = owner.ProgressPercentage / (targetPercentege + diff4Scale);
        // Lerping by 5 * deltaTime eases the width toward x over several frames instead of jumping
        // to it.
        ProgressBar.transform.localScale = Vector2.Lerp(ProgressBar.transform.localScale, new Vector2(x, ProgressBar.transform.localScale.y), 5 * Time.deltaTime);
    }
    
    void CharacterLevelIncreased()
    {
        
        // Reveals the piece for the level just completed and moves the bar's start to the piece
        // slot of the new level.
        ProgressPieces[owner.Level - 2].gameObject.SetActive(true);
        ProgressBar.transform.localPosition = new Vector3(ProgressPieces[owner.Level - 1].transform.localPosition.x, ProgressBar.transform.localPosition.y, ProgressBar.transform.localPosition.z);
        targetBarScale -= barScaleDecreaseRatio;
        // The threshold only advances while LevelScores has an entry for the new level; otherwise
        // the old threshold is kept with the smaller scale.
        if (levelData.Count >= owner.Level) targetPercentege = levelData[owner.Level - 1];
        diff4Scale =(targetPercentege / targetBarScale) -  targetPercentege ;


        Level.text = string.Format("lv. " + owner.Level, 0);
        float scale = GameManager.Instance.GameValues.ScaleRatioByLevel[owner.Level - 2] * 1.2f;
        // Each axis grows by 0.15 + scale / (2 * level). At level 2 with a ratio of 0.5, scale is
        // 0.6 and each axis grows by 0.3, from 1.25 to 1.55.
        transform.localScale += new Vector3(0.15f + scale / (owner.Level * 2), 0.15f + scale / (owner.Level * 2), 0.15f + scale / (owner.Level * 2));
        Vector3 sizeWhenZoomed = transform.localScale * 2.1f;
        // The label is lifted and pulled back in proportion to its size: at scale 1.55 it sits at
        // y 5.208 and z -3.255.
        transform.localPosition = new Vector3(0, sizeWhenZoomed.y * 1.6f, -sizeWhenZoomed.z);
    }

    void CharacterSpawned()
    {  
        spawned = true;
        // Resetting first means each spawn starts from the first piece, in the owner's current
        // colour, before the first threshold is read.
        ResetProgressBar();
        targetBarScale = initialBarScaleMax;
        targetPercentege = levelData[owner.Level - 1];
        diff4Scale = targetPercentege / targetBarScale - targetPercentege;
        transform.localPosition = new Vector3(0, 2, -1);
        transform.localScale = Vector3.one * 1.25f;
        SetCharacterNameAndLevelText();
    }

    private void ResetProgressBar()
    {
        foreach (var item in ProgressPieces)
        {
            item.color = owner.ColorData.Color;
            item.gameObject.SetActive(false);
        }

        ProgressBar.color = owner.ColorData.Color; 
        ProgressBar.transform.localPosition = new Vector3(ProgressPieces[0].transform.localPosition.x, ProgressBar.transform.localPosition.y, ProgressBar.transform.localPosition.z);
    }

    public void CharacterHasKill()
    {
        // Only the character at index 0 reacts. GameManager spawns the player with index 0, so AI
        // labels ignore this static event.
        if (owner.Index == 0)
        {
            haveKillAnim.Play("HaveKillAnim", -1, 0f);
            killCountText.text = "Splashes : " + ScoreManager.LastKillCount;
            // Haptic feedback fires only when SettingsManager.Vibration is 0.
            if (SettingsManager.Vibration == 0)
            {
                MMVibrationManager.Haptic(HapticTypes.Success);
            }
        }
    }

    void LeaderboardUpdated(InGameLeaderboardData[] data)
    {
        // GameManager sorts the array by percentage, highest first, before raising this event.
        // Slot 0 therefore holds the leader, and only that character shows a crown.
        if (data[0].index == owner.Index)
        {
            owner.Crown.gameObject.SetActive(true);
        }
        else
        {
            owner.Crown.gameObject.SetActive(false);
        }
    }


}
