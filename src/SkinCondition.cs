/// <summary>
/// Picks which stored counter SkinSettings.GetScoreByCondition compares with a skin's Limit to
/// unlock it.
/// </summary>
public enum SkinCondition { Kill, TotalKill, ComeBackTomorrow, DailyPlay, WatchAd, PlayXTimes, HighScore, StartStronger }
