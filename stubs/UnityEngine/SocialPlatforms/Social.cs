// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms, its GameCenter platform): no
// sign-in service exists here; the local user answers as a local user would (a frame later, as a service answers:
// authenticated turns true and Authenticate calls back true), and what the game reports (achievement progress,
// scores, resets, the achievements UI) is recorded and logged so that results can be read. Before sign-in a report
// is refused (called back false).
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }

    internal sealed class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            EngineLoop.NextFrame(() =>
            {
                authenticated = true;
                callback?.Invoke(true);
            });
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    public static class GameCenterPlatform
    {
        public static void ResetAllAchievements(Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            if (ok) Social.AchievementProgress.Clear();
            Debug.Log("Social: reset achievements " + (ok ? "done" : "refused"));
            callback?.Invoke(ok);
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser s_LocalUser = new LocalUser();

        /// <summary>The achievement progress reported, by id (the stand-in's record).</summary>
        public static readonly Dictionary<string, double> AchievementProgress = new Dictionary<string, double>();

        /// <summary>The scores reported, as "board: score" (the stand-in's record).</summary>
        public static readonly List<string> Scores = new List<string>();

        /// <summary>How many times the achievements UI was asked for (the stand-in's record).</summary>
        public static int AchievementsUIShown { get; private set; }

        public static ILocalUser localUser { get { return s_LocalUser; } }

        public static void ShowAchievementsUI()
        {
            AchievementsUIShown++;
            Debug.Log("Social: achievements UI shown");
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = s_LocalUser.authenticated;
            if (ok) AchievementProgress[achievementID] = progress;
            Debug.Log("Social: progress " + achievementID + " " + progress + (ok ? "" : " refused"));
            callback?.Invoke(ok);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool ok = s_LocalUser.authenticated;
            if (ok) Scores.Add(board + ": " + score);
            Debug.Log("Social: score " + board + " " + score + (ok ? "" : " refused"));
            callback?.Invoke(ok);
        }
    }
}
