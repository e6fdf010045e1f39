using DalraVo.TransportLayer.TransportLayer;

/// <summary>
/// Contains functions that helps manage social platform(Google Play Games, Game Center) for leaderboards and achievements
/// </summary>
public static class SocialPlatformUtilities
{
    /// <summary>
    /// Score leaderboard ID
    /// </summary>
    public static readonly string ScoreLeaderboardID = "YOUR_SCORE_LEADERBOARD_ID";

    /// <summary>
    /// Kill leaderboard ID
    /// </summary>
    public static readonly string KillLeaderboardID = "YOUR_KILL_LEADERBOARD_ID";

    /// <summary>
    /// Internal use for callback
    /// </summary>
    private static System.Action<bool> authenticateCallback;

    /// <summary>
    /// Logs in social platform if needed and shows leaderboard
    /// </summary>
    public static void ShowLeaderboard()
    {
        // When not signed in, the leaderboard opens only after authentication succeeds; a failed
        // sign-in shows nothing.
        if (!SocialPlatformManager.IsAuthenticated)
        {
            SocialPlatformManager.Authenticate(SocialPlatformManager_AuthenticateCallback);
        }
        else
        {
            // Already signed in, so the callback is invoked directly with success to reuse the
            // same show path.
            SocialPlatformManager_AuthenticateCallback(true);
        }
    }

    /// <summary>
    /// Social platform login callback
    /// </summary>
    /// <param name="success"></param>
    private static void SocialPlatformManager_AuthenticateCallback(bool success)
    {
        if (success)
        {
            SocialPlatformManager.ShowLeaderboards();
        }
    }

    /// <summary>
    /// Send information to social platform
    /// </summary>
    /// <param name="score"></param>
    public static void SendBestScore(int score)
    {
        // Scores are dropped, not queued, when the player is not authenticated at the time of the
        // call.
        if (SocialPlatformManager.IsAuthenticated)
        {
            SocialPlatformManager.ReportScore(score, ScoreLeaderboardID);
        }
    }

    /// <summary>
    /// Send information to social platform
    /// </summary>
    /// <param name="killCount"></param>
    public static void SendBestKill(int killCount)
    {
        if (SocialPlatformManager.IsAuthenticated)
        {
            // The kill count is reported through the same score call, only to a different
            // leaderboard ID.
            SocialPlatformManager.ReportScore(killCount, KillLeaderboardID);
        }
    }
}
