/*
 * The game-center service over Unity's Social API: Init signs the local user in and raises
 * onAuthenticated on success, achievements are reported by their enum name as complete (100),
 * the total best score goes to one leaderboard, and a reset clears every achievement.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

namespace Jalvifen.SocialTools
{
    public class SocialGameCenterManager : IGameCenterManager
    {
        private const string TOTAL_BEST_SCORE_LEADERBOARD = "TOTAL_BEST_SCORE";

        public event Action onAuthenticated;

        public void Init()
        {
            Social.localUser.Authenticate(success =>
            {
                if (success && onAuthenticated != null)
                {
                    onAuthenticated();
                }
            });
        }

        public void ResetAllAchievements()
        {
            GameCenterPlatform.ResetAllAchievements(success => { });
        }

        public void CompleteAchievement(Achievement achievement)
        {
            Social.ReportProgress(achievement.ToString(), 100.0, success => { });
        }

        public void ReportTotalBestScore(long score)
        {
            Social.ReportScore(score, TOTAL_BEST_SCORE_LEADERBOARD, success => { });
        }
    }
}
