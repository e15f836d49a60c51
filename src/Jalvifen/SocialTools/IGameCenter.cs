/*
 * Achievement identifiers and the contract for a game-center service, which can be initialised,
 * raises onAuthenticated, completes achievements, reports a total best score as a long and resets
 * all achievements.
 */
using System;

namespace Jalvifen.SocialTools
{
    #region IGameCenter methods
    /// <summary>
    /// Declaration order fixes the int values: HIGH_SCORE 0 to 7, HIGH_SCORE_ROW 8 to 14, EXPLORER
    /// 15 to 18 and CLIMBER 19 to 21.
    /// </summary>
    public enum Achievement
    {
        HIGH_SCORE_30,
        HIGH_SCORE_40,
        HIGH_SCORE_50,
        HIGH_SCORE_60,
        HIGH_SCORE_70,
        HIGH_SCORE_80,
        HIGH_SCORE_90,
        HIGH_SCORE_95,
        HIGH_SCORE_ROW_5,
        HIGH_SCORE_ROW_10,
        HIGH_SCORE_ROW_15,
        HIGH_SCORE_ROW_20,
        HIGH_SCORE_ROW_25,
        HIGH_SCORE_ROW_35,
        HIGH_SCORE_ROW_45,
        EXPLORER_1,
        EXPLORER_2,
        EXPLORER_3,
        EXPLORER_4,
        CLIMBER_1,
        CLIMBER_2,
        CLIMBER_3,
    }

    public interface IGameCenterManager
    {
        event Action onAuthenticated;

        void Init();
        void ResetAllAchievements();
        void CompleteAchievement (Achievement achievement);
		void ReportTotalBestScore (long score);
    }
    #endregion
}
