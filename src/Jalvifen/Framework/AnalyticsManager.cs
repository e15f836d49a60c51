/*
 * Sends gameplay events to two backends. Parse objects record first opens and better solutions and
 * are saved without waiting for the result. Unity Analytics receives level skips, level
 * completions, achievements and tutorial progress. Every report returns early until Initialise has
 * run. The Unity Analytics reports reuse three static parameter dictionaries whose keys are added
 * once in Initialise, and each report overwrites their values in place before sending.
 */
using System.Collections.Generic;
using Parse;
using UnityEngine;
using UnityEngine.Analytics;

namespace Jalvifen.Framework
{
    public static class AnalyticsManager
    {
        private static Dictionary<string, object> s_LevelCompleteParams = new Dictionary<string, object>();
        private static Dictionary<string, object> s_TutorialProgressParams = new Dictionary<string, object>();
        private static Dictionary<string, object> s_AchievementParams = new Dictionary<string, object>();
        /// <summary>
        /// This flag guards every report and is set only by Initialise.
        /// </summary>
        private static bool s_IsInitialised = false;

        private const string BETTER_SOLUTION_CLASS = "BetterSolution";
        private const string FIRST_OPEN_CLASS = "FirstOpen";
        private const string UNIQUE_DEVICE_ID = "uid";
        private const string APP_VERSION = "appv";
        private const string OS = "os";
        private const string PLATFORM = "platform";
        private const string PROGRESS = "progress";
        private const string SCORE = "score";
        private const string DURATION = "duration";
        private const string ITERATIONS = "iterations";
        private const string BETTER_SOLUTION = "better";
        private const string ACHIEVEMENT_ID = "achid";

        public static void ReportBetterSolution(LevelManagment.Level level, int steps, string solution)
        {
            if (!s_IsInitialised)
            {
                return;
            }

            ParseObject parseObj = new ParseObject(BETTER_SOLUTION_CLASS);
            parseObj[UNIQUE_DEVICE_ID] = SystemInfo.deviceUniqueIdentifier;
            parseObj[APP_VERSION] = Application.version;
            parseObj["level"] = level.ShortName;
            parseObj["steps"] = steps;
            parseObj["solution"] = solution;
            parseObj[OS] = Application.platform.ToString();
            parseObj[PLATFORM] = "drmfree";
            // The task returned by SaveAsync is dropped, so this method returns before the save
            // completes.
            parseObj.SaveAsync();
        }

        public static void ReportFirstOpen()
        {
            if (!s_IsInitialised)
            {
                return;
            }

            ParseObject parseObj = new ParseObject(FIRST_OPEN_CLASS);
            parseObj[UNIQUE_DEVICE_ID] = SystemInfo.deviceUniqueIdentifier;
            parseObj[APP_VERSION] = Application.version;
            parseObj[OS] = Application.platform.ToString();
            parseObj[PLATFORM] = "drmfree";
            parseObj.SaveAsync();
        }

        public static void Initialise()
        {
            // Initialise must run only once, because a second call would throw from Dictionary.Add
            // on keys that already exist.
            s_IsInitialised = true;

            s_LevelCompleteParams.Add(SCORE, 0);
            s_LevelCompleteParams.Add(DURATION, 0f);
            s_LevelCompleteParams.Add(ITERATIONS, 0f);
            s_LevelCompleteParams.Add(BETTER_SOLUTION, false);

            s_TutorialProgressParams.Add(PROGRESS, 0);

            s_AchievementParams.Add(ACHIEVEMENT_ID, string.Empty);
        }

        public static void LevelSkip(LevelManagment.Level level)
        {
            if (!s_IsInitialised)
            {
                return;
            }

            AnalyticsEvent.LevelSkip(level.ShortName);
        }

        public static void WinAchievement(SocialTools.Achievement achievement)
        {
            if (!s_IsInitialised)
            {
                return;
            }

            // The achievement's enum name is sent as the achid value.
            s_AchievementParams[ACHIEVEMENT_ID] = achievement.ToString();
            Analytics.CustomEvent("achievement", s_AchievementParams);
        }

        public static void LevelCompleteWithBestScore(LevelManagment.Level level, int score, int iterations, float duration, bool betterSolution)
        {
            if (!s_IsInitialised)
            {
                return;
            }

            s_LevelCompleteParams[SCORE] = score;
            s_LevelCompleteParams[DURATION] = duration;
            s_LevelCompleteParams[ITERATIONS] = iterations;
            s_LevelCompleteParams[BETTER_SOLUTION] = betterSolution;

            // The shared dictionary is passed as is, carrying the four values written just above.
            AnalyticsEvent.LevelComplete(level.ShortName, s_LevelCompleteParams);
        }

        public static void TutorialCompletePart(int progress)
        {
            if (!s_IsInitialised)
            {
                return;
            }

            // Tutorial progress is sent only while Engine reports a first-time player.
            if (!Engine.IsFirstTime)
            {
                return;
            }

            s_TutorialProgressParams[PROGRESS] = progress;
            Analytics.CustomEvent("tutorial", s_TutorialProgressParams);
        }
    }
}
