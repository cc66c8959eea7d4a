// Stand-in for Unity's Social API: sign-in succeeds; reported scores and achievement progress are kept and printed by the leaderboard and achievement screens.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        private static readonly Dictionary<string, long> _scores = new Dictionary<string, long>();
        private static readonly Dictionary<string, double> _progress = new Dictionary<string, double>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            _progress[achievementID] = progress;
            callback?.Invoke(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            _scores[board] = score;
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            if (_scores.Count == 0)
            {
                Console.WriteLine("Leaderboard: no scores");
            }
            foreach (var score in _scores)
            {
                Console.WriteLine($"Leaderboard: {score.Key} {score.Value}");
            }
        }

        public static void ShowAchievementsUI()
        {
            if (_progress.Count == 0)
            {
                Console.WriteLine("Achievements: none");
            }
            foreach (var progress in _progress)
            {
                Console.WriteLine($"Achievement: {progress.Key} {progress.Value}");
            }
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}
