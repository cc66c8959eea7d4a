/*
 * Every call goes through Authenticated, which runs the action at once when the user is signed in,
 * or after a sign-in attempt that succeeds; if sign-in fails, the action is dropped without
 * notice.
 */
using System;

namespace SyroLio.Social
{
    /// <summary>
    /// Unity's Social API; each call signs the local user in first when needed.
    /// </summary>
    public static class SocialManager
    {
        public static void ReportProgress(string id, uint progress)
        {
            // The uint progress widens to the double that Social takes; the callback is null, so
            // the outcome is not reported.
            Authenticated(() => UnityEngine.Social.ReportProgress(id, progress, null));
        }

        public static void ReportScore(string id, long score)
        {
            // Social takes the score first and the board id second, the reverse of this method's
            // parameters.
            Authenticated(() => UnityEngine.Social.ReportScore(score, id, null));
        }

        public static void ShowLeaderboardUI()
        {
            Authenticated(UnityEngine.Social.ShowLeaderboardUI);
        }

        public static void ShowAchievementsUI()
        {
            Authenticated(UnityEngine.Social.ShowAchievementsUI);
        }

        private static void Authenticated(Action action)
        {
            if (UnityEngine.Social.localUser.authenticated)
                action();
            else
                UnityEngine.Social.localUser.Authenticate(success =>
                {
                    if (success)
                        action();
                });
        }
    }
}
