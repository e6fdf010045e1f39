/*
 * Defines an asset, created from the editor menu, that holds serializable settings for game timing
 * and for interstitial and rewarded display. Each group is a plain serializable class, so Unity
 * shows and saves its fields inside the asset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GeneralGameConfigAsset", menuName = "GeneralGameConfigAsset")]
public class GeneralGameConfig : ScriptableObject
{
    public GameConfig gameConfig = new GameConfig();
    public InterstitialConfig interstitialConfig = new InterstitialConfig();
    public RewardedConfig rewardedConfig = new RewardedConfig();
}

[System.Serializable]
public class InterstitialConfig
{
    public int minShowTime;
    public float minPlayTime;
    public int requestTime = 5;
    public int[] showGaps = new int[1];
}

[System.Serializable]
public class RewardedConfig
{
    public int[] showGaps = new int[1];
}

[System.Serializable]
public class GameConfig
{
    /// <summary>
    /// New assets start with a 4 s respawn and a 90 s game, and each showGaps array starts with one
    /// entry of 0.
    /// </summary>
    public float respawnDuration = 4f;
    public float gameDuration = 90f;
}
