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

        public static void ShowLeaderboardUI() => Print(_scores, "Leaderboard", "Leaderboard: no scores");

        public static void ShowAchievementsUI() => Print(_progress, "Achievement", "Achievements: none");

        private static void Print<T>(Dictionary<string, T> kept, string label, string none)
        {
            if (kept.Count == 0)
            {
                Console.WriteLine(none);
            }
            foreach (var pair in kept)
            {
                Console.WriteLine($"{label}: {pair.Key} {pair.Value}");
            }
        }

        private sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                // Sign-in here always succeeds at once and calls back synchronously, and the UI
                // calls only print the kept values; on a real platform Unity's Authenticate can
                // fail, calls back later and shows native screens.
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
