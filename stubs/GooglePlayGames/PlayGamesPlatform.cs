// Stand-in for Google Play Games (GooglePlayGames): the local platform under the Play Games name, plus step achievements and sign-out.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform instance;

        PlayGamesPlatform() { label = "Play Games"; }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        // Makes Play Games the platform behind UnityEngine.Social.
        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            if (!Check(callback)) return;
            achievements.TryGetValue(achievementID, out double old);
            achievements[achievementID] = old + steps;
            Debug.Log(label + ": achievement " + achievementID + " at " + (old + steps) + " steps");
            callback?.Invoke(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Debug.Log(label + ": signed out");
        }
    }
}
