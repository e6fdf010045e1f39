using System;
using UnityEngine;

public class Utilities
{
    /// <summary>
    /// Returns store url for this project
    /// </summary>
    /// <returns></returns>
    public static string GetStorePageUrl()
    {
        return "http://play.google.com/store/apps/details?id=" + Application.identifier;
    }

    /// <summary>
    /// Returns system time as milliseconds
    /// </summary>
    /// <returns></returns>
    public static long GetUTCTimeAsMilliseconds()
    {
        // Milliseconds since 1970-01-01 UTC; for example one day after the epoch gives 86400000.
        return (long)DateTime.Now.ToUniversalTime().Subtract(UnixEpoch).TotalMilliseconds;
    }

    /// <summary>
    /// Converts given milliseconds to days
    /// </summary>
    /// <param name="milliseconds"></param>
    /// <returns></returns>
    public static int ConvertMillisecondsToDays(long milliseconds)
    {
        // Whole days, truncated toward zero: 172799999 ms gives 1, not 2.
        return (int)TimeSpan.FromMilliseconds(milliseconds).TotalDays;
    }

    /// <summary>
    /// Starting point time for calculating time via milliseconds
    /// </summary>
    private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
}
