// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the local user signs in; best scores kept per board in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    // The platform Unity uses when no other is active; it is also its own local user.
    public class Local : ISocialPlatform, ILocalUser
    {
        protected string label = "Local";
        readonly SortedDictionary<string, long> scores = new SortedDictionary<string, long>(StringComparer.Ordinal);
        protected readonly SortedDictionary<string, double> achievements = new SortedDictionary<string, double>(StringComparer.Ordinal);

        public ILocalUser localUser => this;
        public bool authenticated { get; protected set; }
        public string userName { get; private set; } = "";

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            userName = Environment.UserName;
            Debug.Log(label + ": signed in as " + userName);
            callback?.Invoke(true);
        }

        protected bool Check(Action<bool> callback)
        {
            if (!authenticated) { Debug.Log(label + ": not signed in"); callback?.Invoke(false); }
            return authenticated;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!Check(callback)) return;
            if (!scores.TryGetValue(board, out long best) || score > best) scores[board] = score;
            Debug.Log(label + ": score " + score + " reported to " + board);
            callback?.Invoke(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!Check(callback)) return;
            if (!achievements.TryGetValue(achievementID, out double old) || progress > old) achievements[achievementID] = progress;
            Debug.Log(label + ": achievement " + achievementID + " at " + progress);
            callback?.Invoke(true);
        }

        /// <summary>
        /// This stub writes the kept best scores to the log; Unity's local platform only logs that
        /// the leaderboard view is not implemented.
        /// </summary>
        public void ShowLeaderboardUI()
        {
            if (!Check(null)) return;
            if (scores.Count == 0) Debug.Log("Leaderboards: no scores");
            foreach (var s in scores) Debug.Log("Leaderboard " + s.Key + ": " + s.Value);
        }

        public void ShowAchievementsUI()
        {
            if (!Check(null)) return;
            if (achievements.Count == 0) Debug.Log("Achievements: none");
            foreach (var a in achievements) Debug.Log("Achievement " + a.Key + ": " + a.Value);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
    }
}
