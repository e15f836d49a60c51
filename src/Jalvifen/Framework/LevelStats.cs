/*
 * Keeps the player's lasting progress in one GameStats object: per-level stats, unlocked groups,
 * achievements and the current level. SaveStats writes the whole object to gs.json with LitJson.
 * Gameplay code calls the On and Unlock methods. These fetch or create a LevelStats entry through
 * GetLevelStats, move its Status among the LevelProgress values, and most of them then call
 * SaveStats, so the change reaches disk at once. UnlockLevel, UnlockGroup and UnlockPotentialGroup
 * do not save on their own, so the method that calls them must save afterwards. SaveFile supplies
 * the version stamp and a version check that loads the file first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using Jalvifen.LevelManagment;
using Jalvifen.Settings;
using Jalvifen.SocialTools;
using UnityEngine;
using Prime31.MessageKit;

namespace Jalvifen.Framework
{
    /// <summary>
    /// Progress for one level, keyed in GameStats by the level's ShortName, which is also stored in
    /// LevelId.
    /// </summary>
    [Serializable]
    public class LevelStats
    {
        [SerializeField]
        public string LevelId;
        [SerializeField]
        public int Status;
        [SerializeField]
        public int MinimumJumps;
        [SerializeField]
        public int MinimumTriggers;
        [SerializeField]
        public double MinimumTime;
        [SerializeField]
        public int IterationsToComplete;
        [SerializeField]
        public int TotalIterations;
        [SerializeField]
        public int BestScore;
        [SerializeField]
        public int BackgroundColor;
        [SerializeField]
        public bool BetterSolution;



        /// <summary>
        /// New entries start Locked with zero iteration counts. MinimumJumps and MinimumTriggers
        /// stay -1 until OnLevelCompleted records a higher score.
        /// </summary>
        public LevelStats()
        {

            LevelId = string.Empty;
            Status = LevelProgress.Locked;
            MinimumJumps = -1;
            MinimumTriggers = -1;
            MinimumTime = -1;
            IterationsToComplete = 0;
            TotalIterations = 0;
            BestScore = 0;
            BackgroundColor = -1;
            BetterSolution = false;

        }
    }

    public class SaveFile
    {

        public int m_savefileVersion;

        /// <summary>
        /// File.ReadAllText throws if the file is missing, so check that it exists first.
        /// </summary>
        public static SaveFile LoadSaveFile(string filePath)
        {

            var json = File.ReadAllText(filePath);
            return JsonMapper.ToObject<SaveFile>(json);
        }

        /// <summary>
        /// Deserializes the whole file just to read m_savefileVersion, and returns false only when
        /// the JSON maps to null.
        /// </summary>
        public static bool IsVersion(string filePath, int version)
        {
            var loaded = LoadSaveFile(filePath);
            if (loaded == null)
                return false;
            return version == loaded.m_savefileVersion;
        }
    }
    /// <summary>
    /// Progress is kept by level ShortName and group id. Achievements are stored as ints, cast to
    /// and from the Achievement enum.
    /// </summary>
    public class GameStats : SaveFile
    {
        public Dictionary<string, LevelStats> m_levelStatsDictionary;
        public List<int> m_groupStats;
        public List<int> m_Achievements;
        public List<string> m_AchClimbLevels;
        public List<string> m_AchExploreLevels;
        public List<int> m_AchCache;
        public string m_CurrentLevel;
        public bool m_GodModeEnabled;
        public int m_LevelSkipped;
        public bool m_ReviewRequested;
        public bool m_IsFirstTime = true;

        /// <summary>
        /// Throws when gs.json does not exist, so callers check HasGameStats before calling this.
        /// </summary>
        public static GameStats LoadStats()
        {

            return JsonMapper.ToObject<GameStats>(File.ReadAllText(gameStatsPath));
        }

        /// <summary>
        /// JsonMapper builds loaded stats through this constructor, so stats read from disk also
        /// subscribe to Game Center authentication.
        /// </summary>
        public GameStats()
        {
            GameCenterManager.onAuthenticated += GameCenterManager_OnAuthenticated;
        }

        /// <summary>
        /// Sends achievements cached while not signed in and then empties the cache. The cleared
        /// cache reaches disk only on the next SaveStats.
        /// </summary>
        void GameCenterManager_OnAuthenticated()
        {
            if (m_AchCache != null)
            {
                for (int i = 0; i < m_AchCache.Count; i++)
                {
                    GameCenterManager.CompleteAchievement((Achievement)m_AchCache[i]);
                }
                m_AchCache.Clear();
            }

            GameCenterManager.ReportTotalBestScore(Engine.totalScore);
        }

        /// <summary>
        /// Creates fresh progress with the first level unlocked and current, and the first group
        /// recorded. isFirstTime is passed as true, which keeps the tutorial pending.
        /// </summary>
        public GameStats(Level firstLevel, int firstGroupId)
        {
            ResetAll(firstLevel, firstGroupId, true);
            GameCenterManager.onAuthenticated += GameCenterManager_OnAuthenticated;
        }

        public enum AchLevelType
        {
            Climb,
            Explore
        }

        public enum LevelStatus { Golden = LevelProgress.Completed }

        /// <summary>
        /// Any type other than Climb gets the Explore list.
        /// </summary>
        List<string> GetAchLevelsList(AchLevelType type)
        {
            switch (type)
            {
                case AchLevelType.Climb:
                    return m_AchClimbLevels;
                default:
                    return m_AchExploreLevels;
            }
        }

        /// <summary>
        /// Adds without checking for duplicates, so a repeated call stores the same achievement
        /// again. HasAchievement still works because it uses Contains.
        /// </summary>
        public void CompleteAchievement(Achievement achievement)
        {
            if (m_Achievements == null)
            {
                m_Achievements = new List<int>();
            }

            m_Achievements.Add((int)achievement);
            SaveStats();
        }

        public bool HasAchievement(Achievement achievement)
        {
            if (m_Achievements == null)
                return false;
            return m_Achievements.Contains((int)achievement);
        }

        /// <summary>
        /// Duplicates are not filtered here either, so AchievementLevelsCount counts a level once
        /// for each time it was added.
        /// </summary>
        public void AddAchievementLevel(AchLevelType type, Level level)
        {
            if (type == AchLevelType.Climb)
            {
                if (m_AchClimbLevels == null)
                {
                    m_AchClimbLevels = new List<string>();
                }
                m_AchClimbLevels.Add(level.ShortName);
            }
            else if (type == AchLevelType.Explore)
            {
                if (m_AchExploreLevels == null)
                {
                    m_AchExploreLevels = new List<string>();
                }
                m_AchExploreLevels.Add(level.ShortName);
            }
            SaveStats();
        }

        public bool HasAchievementLevels(AchLevelType type, Level level)
        {
            var list = GetAchLevelsList(type);
            if (list == null)
            {
                return false;
            }
            return list.Contains(level.ShortName);
        }

        public int AchievementLevelsCount(AchLevelType type)
        {
            var list = GetAchLevelsList(type);
            if (list == null)
            {
                return 0;
            }
            return list.Count;
        }

        /// <summary>
        /// Unlike CompleteAchievement, this ignores an achievement already cached and saves only
        /// when something new is added.
        /// </summary>
        public void CacheAchievement(int achievement)
        {
            if (m_AchCache == null)
            {
                m_AchCache = new List<int>();
            }
            
            if(m_AchCache.Contains(achievement))
                return;

            m_AchCache.Add(achievement);
            SaveStats();
        }

        /// <summary>
        /// Replaces every collection instead of clearing it. UnlockLevel both creates the first
        /// level's entry and makes it current. The unnamed isFirstTime defaults to false, so a
        /// reset does not replay the tutorial.
        /// </summary>
        public void ResetAll(Level firstLevel, int firstGroupId, bool isFirstTime = false)
        {
            m_levelStatsDictionary = new Dictionary<string, LevelStats>();
            m_groupStats = new List<int>();
            m_Achievements = new List<int>();
            m_AchClimbLevels = new List<string>();
            m_AchExploreLevels = new List<string>();
            m_AchCache = new List<int>();

            m_CurrentLevel = firstLevel.ShortName;
            m_IsFirstTime = isFirstTime;
            m_GodModeEnabled = false;
            UnlockLevel(firstLevel);
            m_groupStats.Add(firstGroupId);
            m_LevelSkipped = 0;
            SaveStats();
        }

        /// <summary>
        /// IterationsToComplete stops counting once the level is Completed, while TotalIterations
        /// counts every start. For example, 3 starts before the first completion and 2 after it
        /// leave 3 and 5.
        /// </summary>
        public void OnLevelBegin(Level level)
        {
            LevelStats stats = GetLevelStats(level);
            if (stats == null)
                return;
            if (stats.Status != LevelProgress.Completed)
                stats.IterationsToComplete++;

            UnlockLevel(level);
            stats.TotalIterations++;

            SaveStats();
        }


        /// <summary>
        /// Skips left, for example MaxLevelSkipps 3 with m_LevelSkipped 1 gives 2. Completing a
        /// skipped level refunds one.
        /// </summary>
        public int SkipPoints
        {
            get { return Engine.Settings.MaxLevelSkipps - m_LevelSkipped; }
        }

        /// <summary>
        /// Recomputed on each read as the sum of BestScore over all stored levels.
        /// </summary>
        public int totalScore
        {
            get
            {
                int acum = 0;
                foreach (var pair in m_levelStatsDictionary)
                {
                    acum += pair.Value.BestScore;
                }
                return acum;
            }
        }


        public bool HasReviewRequested()
        {
            return m_ReviewRequested;
        }

        public void SetReviewRequested(bool value)
        {
            m_ReviewRequested = value;
            SaveStats();
        }

        /// <summary>
        /// Refuses once the skip limit is reached. Otherwise it marks the level Skipped, unlocks
        /// the next level and makes it current, then opens any group that is now available. If
        /// NextAvailableLevel returns null, UnlockLevel clears the current level.
        /// </summary>
        public bool SkipLevel(Level level)
        {
            if (m_LevelSkipped >= Engine.Settings.MaxLevelSkipps)
            {
                return false;
            }

            GetLevelStats(level).Status = LevelProgress.Skipped;
            m_LevelSkipped++;
            UnlockLevel(level.NextAvailableLevel(), true);
            UnlockPotentialGroup();
            AnalyticsManager.LevelSkip(level);
            SaveStats();
            return true;
        }

        public void OnLevelCompleted(Level level, int score, int jumps, int triggers, float duration, string solution)
        {
            LevelStats stats = GetLevelStats(level);
            
            if (stats == null)
                return;

            // Scores earned with hints on never replace the best result. The score must also be
            // strictly higher than the stored best, so equal scores leave the stored jumps and
            // triggers as they are.
            if (!Jalvifen.HintSystem.HintSystemManager.HintEnabled && stats.BestScore < score)
            {
                stats.MinimumJumps = jumps;
                stats.MinimumTriggers = triggers;
                stats.BestScore = score;
                // The run counts as a better solution when it beats the level's own minimum jumps.
                stats.BetterSolution = jumps < level.MinimumJumps;

                if (stats.BetterSolution)
                {
                    AnalyticsManager.ReportBetterSolution(level, jumps, solution);
                }
                AnalyticsManager.LevelCompleteWithBestScore(level, score, stats.TotalIterations, duration, stats.BetterSolution);
                GameCenterManager.ReportTotalBestScore(totalScore);
            }

            // Completing a level that had been skipped gives the skip back, but never below zero.
            if (stats.Status == LevelProgress.Skipped && m_LevelSkipped > 0)
            {
                m_LevelSkipped--;
            }

            stats.Status = LevelProgress.Completed;

            // Posted whenever jumps match or beat the level minimum, even with hints on or without
            // a new best score.
            if (jumps <= level.MinimumJumps)
            {
                MessageKit.post(MessageType.HighScoreAchievement);
            }

            // The next level comes from LevelManager.CurrentLevel, not from the level argument.
            UnlockLevel(LevelManager.CurrentLevel.NextAvailableLevel());
            UnlockPotentialGroup();
            SaveStats();
        }

        public void OnCompleteTutorial()
        {
            m_IsFirstTime = false;
            SaveStats();
        }

        /// <summary>
        /// Passes false so unlocking every level leaves the current level unchanged.
        /// </summary>
        public void UnlockLevelsGodMode(Level[] levels)
        {
            foreach (var level in levels)
            {
                UnlockLevel(level, false);
            }
            m_GodModeEnabled = true;

            SaveStats();
        }

        /// <summary>
        /// A null level clears the current level and saves nothing. Main-menu levels never get
        /// stats.
        /// </summary>
        public void CompleteLevelGodMode(Level level)
        {
            if (level == null)
            {
                m_CurrentLevel = null;
                return;
            }
            if (level.IsMainMenu)
                return;
            GetLevelStats(level).Status = LevelProgress.Completed;

            SaveStats();
        }

        /// <summary>
        /// Only Locked becomes Unlocked; Skipped and Completed keep their status. GetLevelStats
        /// creates the entry when it is missing. A null level clears m_CurrentLevel. Nothing is
        /// saved here.
        /// </summary>
        public void UnlockLevel(Level level, bool setCurrentLevel = true)
        {
            if (level == null)
            {
                m_CurrentLevel = null;
                return;
            }


            if (level.IsMainMenu)
                return;
            LevelStats stats = GetLevelStats(level);


            if (stats.Status == LevelProgress.Locked)
            {
                stats.Status = LevelProgress.Unlocked;
            }

            if (setCurrentLevel)
                m_CurrentLevel = level.ShortName;
        }

        /// <summary>
        /// groupId is both the index into LevelGroupSettings and the value stored in m_groupStats.
        /// The group's first level is unlocked and becomes current. Nothing is saved here.
        /// </summary>
        public void UnlockGroup(int groupId)
        {
            var group = Engine.Settings.Level.LevelGroupSettings[groupId];

            if (!m_groupStats.Contains(groupId) && group.IsUnlocked)
            {
                m_groupStats.Add(groupId);
                UnlockLevel(Engine.Settings.Level.LevelGroupSettings[groupId].FirstLevel);
            }
        }

        /// <summary>
        /// Scans all groups, records each one that is newly unlocked, unlocks its first level and
        /// announces it. UnlockLevel makes that first level current, so it replaces the current
        /// level set just before by the caller.
        /// </summary>
        void UnlockPotentialGroup()
        {
            for (int i = 0; i < Engine.Settings.Level.GroupCount; i++)
            {
                int id = Engine.Settings.Level.LevelGroupSettings[i].GroupId;

                if (!m_groupStats.Contains(id) && Engine.Settings.Level.LevelGroupSettings[i].IsUnlocked)
                {
                    m_groupStats.Add(id);
                    UnlockLevel(Engine.Settings.Level.LevelGroupSettings[i].FirstLevel);
                    MessageKit<LevelGroupSettings>.post(MessageType.LevelGoupUnlocked, Engine.Settings.Level.LevelGroupSettings[i]);
                }
            }
        }

        public string CurrentLevel
        {
            get { return m_CurrentLevel; }
        }

        /// <summary>
        /// Unlike GetLevelStats, this only checks for an entry and never creates one.
        /// </summary>
        public bool HasLevel(Level level)
        {
            return level != null && m_levelStatsDictionary.ContainsKey(level.ShortName);
        }

        public bool LevelIsCompleted(Level level)
        {
            if (!HasLevel(level))
                return false;

            return m_levelStatsDictionary[level.ShortName].Status == LevelProgress.Completed;
        }

        public bool LevelIsSkipped(Level level)
        {
            if (!HasLevel(level))
                return false;

            return m_levelStatsDictionary[level.ShortName].Status == LevelProgress.Skipped;
        }

        /// <summary>
        /// A level with no entry counts as locked.
        /// </summary>
        public bool LevelIsLocked(Level level)
        {
            if (!HasLevel(level))
                return true;

            return m_levelStatsDictionary[level.ShortName].Status == LevelProgress.Locked;
        }

        /// <summary>
        /// Maps a score onto an index of quantizationSteps. For example, MaxScore 100, score 55 and
        /// steps {0.33, 0.66, 1} give normalized 0.55, which is first below 0.66, so the result is
        /// 1. Score 100 gives 1.0, which is below no step, so the result is 3. A level with no
        /// entry returns 0, even when a score is passed.
        /// </summary>
        public int GetLevelScoreQuantization(Level level, float[] quantizationSteps, int? score = null)
        {
            if (!m_levelStatsDictionary.ContainsKey(level.ShortName))
                return 0;

            LevelStats stat = m_levelStatsDictionary[level.ShortName];

            int currScore = score.HasValue ? score.Value : stat.BestScore;

            // InverseLerp clamps to the range 0 to 1, so scores outside 0 to MaxScore land on the
            // first or last bucket.
            var normalized = Mathf.InverseLerp(0, level.MaxScore(), currScore);

            for (int i = 0; i < quantizationSteps.Length; i++)
            {
                if (normalized < quantizationSteps[i])
                    return i;
            }

            return quantizationSteps.Length;
        }

        /// <summary>
        /// The first lookup of a level inserts a default Locked entry, so calling this adds entries
        /// to the saved dictionary. It returns null only for a null level.
        /// </summary>
        public LevelStats GetLevelStats(Level level)
        {
            if (level == null)
                return null;

            if (!m_levelStatsDictionary.ContainsKey(level.ShortName))
            {
                var levelStat = new LevelStats
                {
                    LevelId = level.ShortName
                };
                m_levelStatsDictionary.Add(level.ShortName, levelStat);
                return levelStat;
            }
            return m_levelStatsDictionary[level.ShortName];
        }


        /// <summary>
        /// Stamps the current version before writing, then overwrites the whole file with the
        /// serialized object.
        /// </summary>
        public void SaveStats()
        {
            m_savefileVersion = Engine.Settings.SaveFileVersion;
            File.WriteAllText(gameStatsPath, JsonMapper.ToJson(this));
        }

        static string gameStatsPath
        {
            get { return Path.Combine(Application.persistentDataPath, "gs.json"); }
        }

        static string gameStatsPathData
        {
            get { return Path.Combine(Application.persistentDataPath, "gs.data"); }
        }

        public static bool HasGameStats
        {
            get
            {
                return File.Exists(gameStatsPath);
            }
        }


        /// <summary>
        /// Throws if the file does not exist, so check HasGameStats first.
        /// </summary>
        public static bool IsCurrentVersion()
        {
            return IsVersion(gameStatsPath, Engine.Settings.SaveFileVersion);
        }
    }
}
