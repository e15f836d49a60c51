/*
 * Turns game progress into achievements, listening for three MessageKit messages and reporting
 * each unlock through GameCenterManager. A high-score message starts two scans of the level list
 * in order: the first looks for runs of consecutive high-scored levels, the second counts
 * high-scored levels. Climb and explore messages record the level under its type in GameStats,
 * then complete the achievement picked by how many levels of that type are now recorded. A level
 * counts as high-scored when its stats show Golden status and a jump count at or below the level's
 * MinimumJumps.
 */
using System.Collections.Generic;
using Prime31.MessageKit;
using Jalvifen.Framework;
using Jalvifen.LevelManagment;

namespace Jalvifen.SocialTools
{
    public class AchievementsManager
    {
        private List<Level> m_Levels;
        private GameStats m_GameStats;

        /// <summary>
        /// Scratch field that HasHighScore overwrites on every call, so it only ever holds the
        /// stats of the level checked last.
        /// </summary>
        private LevelStats m_LevelStats;

        /// <summary>
        /// Keys are exact totals of high-scored levels. A total not listed, such as 35, unlocks
        /// nothing.
        /// </summary>
        private Dictionary<int, Achievement> m_HighScoreDictionary;
        /// <summary>
        /// Must stay in ascending run length, because ProcessHighScoreRowAchievements stops at the
        /// first unearned run it cannot find.
        /// </summary>
        private List<HighScoreSequence> m_HighScoreRowList;
        private Dictionary<GameStats.AchLevelType, List<Achievement>> m_LevelAchievementDict;

        public AchievementsManager(List<Level> levels, GameStats gameStats)
        {
            m_HighScoreDictionary = new Dictionary<int, Achievement>()
            {
                { 30, Achievement.HIGH_SCORE_30 },
                { 40, Achievement.HIGH_SCORE_40 },
                { 50, Achievement.HIGH_SCORE_50 },
                { 60, Achievement.HIGH_SCORE_60 },
                { 70, Achievement.HIGH_SCORE_70 },
                { 80, Achievement.HIGH_SCORE_80 },
                { 90, Achievement.HIGH_SCORE_90 },
                { 95, Achievement.HIGH_SCORE_95 },
           };

            m_HighScoreRowList = new List<HighScoreSequence>()
            {
                new HighScoreSequence(Achievement.HIGH_SCORE_ROW_5, 5),
                new HighScoreSequence(Achievement.HIGH_SCORE_ROW_10, 10),
                new HighScoreSequence(Achievement.HIGH_SCORE_ROW_15, 15),
                new HighScoreSequence(Achievement.HIGH_SCORE_ROW_20, 20),
                new HighScoreSequence(Achievement.HIGH_SCORE_ROW_25, 25),
                new HighScoreSequence(Achievement.HIGH_SCORE_ROW_35, 35),
                new HighScoreSequence(Achievement.HIGH_SCORE_ROW_45, 45),
            };

            // The Nth level recorded for a type maps to entry N-1 of its list, so climb has three
            // steps and explore has four.
            m_LevelAchievementDict = new Dictionary<GameStats.AchLevelType, List<Achievement>>()
            {
                {GameStats.AchLevelType.Climb, new List<Achievement>(){Achievement.CLIMBER_1,Achievement.CLIMBER_2,Achievement.CLIMBER_3 } },
                {GameStats.AchLevelType.Explore, new List<Achievement>(){Achievement.EXPLORER_1,Achievement.EXPLORER_2,Achievement.EXPLORER_3,Achievement.EXPLORER_4}},
            };

            m_Levels = levels;
            m_GameStats = gameStats;
            MessageKit.addObserver(MessageType.HighScoreAchievement, ProcessHighScore);
            MessageKit<Level>.addObserver(MessageType.ClimbAchievement, ReportClimbAchievement);
            MessageKit<Level>.addObserver(MessageType.ExploreAchievement, ReportExploreAchievement);
        }

        private void ReportClimbAchievement(Level level)
        {
            ReportLevelAchievement(GameStats.AchLevelType.Climb, level);
        }

        private void ReportExploreAchievement(Level level)
        {
            ReportLevelAchievement(GameStats.AchLevelType.Explore, level);
        }

        /// <summary>
        /// Returns early for a level already recorded, so a repeated message never reports again.
        /// Example: the second distinct explore level makes the count 2, which selects EXPLORER_2.
        /// </summary>
        private void ReportLevelAchievement(GameStats.AchLevelType type, Level level)
        {
            if (m_GameStats.HasAchievementLevels(type, level))
            {
                return;
            }
            m_GameStats.AddAchievementLevel(type, level);
            int achievedLevelsCount = m_GameStats.AchievementLevelsCount(type);
            // Guard for a count of zero, which would otherwise index entry -1.
            if (achievedLevelsCount == 0)
            {
                return;
            }
            GameCenterManager.CompleteAchievement(m_LevelAchievementDict[type][achievedLevelsCount - 1]);
        }

        private void ProcessHighScore()
        {
            // Runs the row scan first and the total scan second. Neither scan depends on the
            // other's result.
            ProcessHighScoreRowAchievements();
            ProcessHighScoreAchievements();
        }

        private void ProcessHighScoreAchievements()
        {
            int totalCount = 0;
            for (int i = 0; i < m_Levels.Count; i++)
            {
                if (HasHighScore(m_Levels[i]))
                {
                    totalCount++;
                }

                // The check sits inside the loop, so every running total is tested. The total
                // grows by at most one per level, so every listed threshold up to the final total
                // is passed exactly. With 52 high-scored levels, 30, 40 and 50 are each checked,
                // and any of them not yet held is completed.
                if (m_HighScoreDictionary.ContainsKey(totalCount))
                {
                    Achievement achievement = m_HighScoreDictionary[totalCount];
                    // Recorded achievements are skipped, so each one is reported and stored at
                    // most once.
                    if (!m_GameStats.HasAchievement(achievement))
                    {
                        GameCenterManager.CompleteAchievement(achievement);
                        m_GameStats.CompleteAchievement(achievement);
                    }
                }
            }
        }

        /// <summary>
        /// Walks from the shortest run to the longest. Earned entries are skipped without a scan.
        /// The method returns at the first unearned run length that is not found, since no longer
        /// run can exist either.
        /// </summary>
        private void ProcessHighScoreRowAchievements()
        {
            for (int i = 0; i < m_HighScoreRowList.Count; i++)
            {
                Achievement achievement = m_HighScoreRowList[i].achievement;
                int sequenceSize = m_HighScoreRowList[i].sequenceSize;
                if (!m_GameStats.HasAchievement(achievement))
                {
                    if (ProcessHighScoreSequence(sequenceSize))
                    {
                        GameCenterManager.CompleteAchievement(achievement);
                        m_GameStats.CompleteAchievement(achievement);
                    }
                    else
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Scans levels in list order and resets the counter on any level without a high score.
        /// Returns true as soon as the counter reaches the wanted length, so a longer run also
        /// qualifies. Example: with the pattern H H x H H H and sequence 3, the counter goes 1, 2,
        /// 0, 1, 2, 3 and the method returns true at the sixth level.
        /// </summary>
        private bool ProcessHighScoreSequence(int sequence)
        {
            int sequentialCount = 0;
            for (int i = 0; i < m_Levels.Count; i++)
            {
                if (HasHighScore(m_Levels[i]))
                {
                    sequentialCount++;
                }
                else
                {
                    sequentialCount = 0;
                }

                if (sequentialCount == sequence)
                {
                    return true;
                }
            }

            return false;
        }

        private bool HasHighScore(Level level)
        {
            m_LevelStats = m_GameStats.GetLevelStats(level);
            // Status is stored as an int, so the enum is cast for the comparison. A jump count
            // equal to the level's MinimumJumps still counts.
            return m_LevelStats.Status == (int)GameStats.LevelStatus.Golden && m_LevelStats.MinimumJumps <= level.MinimumJumps;
        }

        /// <summary>
        /// Pairs a row achievement with the run length of consecutive high-scored levels it needs.
        /// </summary>
        private struct HighScoreSequence
        {
            public Achievement achievement { get; private set; }
            public int sequenceSize { get; private set; }

            public HighScoreSequence(Achievement ach, int seqSize)
            {
                this.achievement = ach;
                this.sequenceSize = seqSize;
            }
        }
    }
}
