/*
 * Wraps Google Play Games sign-in, leaderboards and achievements behind an interface, relaying
 * each platform result through C# events. Initialize must run first: it activates the platform and
 * re-authenticates when PlayerPrefs records an earlier login. Successful authentication sets that
 * flag, and pausing the app writes the current authentication state into it. Score, progress and
 * increment calls do nothing unless the user is already authenticated, while the two UI methods
 * authenticate first and open the UI only on success.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

using GooglePlayGames;


namespace DalraVo.TransportLayer.Production
{
    public class SocialPlatformManager : ISocialPlatformManager
    {
        public event Action<bool> AuthenticateCallback;
        public event Action<long, string, bool> ReportScoreCalback;
        public event Action<string, double, bool> ReportProgressCallback;
        public event Action<string, int, bool> IncrementAchievementCallback;

        public void Initialize(bool logEnabled = false)
        {
            PlayGamesPlatform.DebugLogEnabled = logEnabled;
            PlayGamesPlatform.Activate();

            // Sign-in is attempted here only after a remembered login, so a first launch does not
            // start authentication.
            if (IsLoggedin)
                Authenticate();
        }

		public void Authenticate(Action<bool> callback = null)
        {
            // When already authenticated nothing runs, so neither the event nor the callback fires
            // in that case.
            if (!IsAuthenticated)
            {
                Social.localUser.Authenticate(success =>
                {
                    // A failure leaves the stored flag unchanged; only success or
                    // OnApplicationPause write it.
                    if (success) IsLoggedin = true;

                    if (AuthenticateCallback != null)
                        AuthenticateCallback(success);

                    if (callback != null)
                        callback(success);
                });
            }
        }

        public bool IsAuthenticated => Social.localUser.authenticated;
        public bool IsLoggedin
        {
            get => PlayerPrefs.GetInt("SocialPlatformLoggedin", 0) == 1;
            set => PlayerPrefs.SetInt("SocialPlatformLoggedin", value ? 1 : 0);
        }

        public void ReportScore(long score, string boardID)
        {
            if (IsAuthenticated)
            {
                Social.ReportScore(score, boardID, sended =>
                {
                    if (ReportScoreCalback != null)
                        ReportScoreCalback(score, boardID, sended);
                });
            }
        }
        public void ReportProgress(string achievementID, double progress)
        {
            if (IsAuthenticated)
            {
                Social.ReportProgress(achievementID, progress, sended =>
                {
                    if (ReportProgressCallback != null)
                        ReportProgressCallback(achievementID, progress, sended);
                });
            }
        }
        public void IncrementAchievement(string achievementID, int steps)
        {
            if (IsAuthenticated)
            {
                // Calls the Play Games instance directly rather than the Social API that the other
                // report methods use.
                PlayGamesPlatform.Instance.IncrementAchievement(achievementID, steps, sended =>
                {
                    if (IncrementAchievementCallback != null)
                        IncrementAchievementCallback(achievementID, steps, sended);
                });
            }
        }

        public void ShowLeaderboards()
        {
            if (IsAuthenticated)
                Social.ShowLeaderboardUI();
            else
            {
                Authenticate(authResult =>
                {
                    if (authResult)
                        Social.ShowLeaderboardUI();
                });
            }
        }

        public void ShowAchievements()
        {
            if (IsAuthenticated)
                Social.ShowAchievementsUI();
            else
            {
                Authenticate(auth =>
                {
                    if (auth)
                        Social.ShowAchievementsUI();
                });
            }
        }

        public void SignOut()
        {
            // Signs out of the platform only; IsLoggedin keeps its value until the next pause.
            PlayGamesPlatform.Instance.SignOut();
        }

        public void OnApplicationPause(bool paused)
        {
            // Records whether the session was signed in when paused, which Initialize reads on the
            // next launch.
            if (paused)
                IsLoggedin = IsAuthenticated;
        }
    }
}
