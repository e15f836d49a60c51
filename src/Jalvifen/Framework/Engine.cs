/*
 * A persistent singleton MonoBehaviour that owns the player's progress stats and exposes them
 * through static calls. The first instance to wake chooses mobile or desktop settings by platform
 * and survives scene loads. It also subscribes undo, level-load, level-complete, jump and trigger
 * messages to its score, undo and solution helpers, while any later instance destroys itself.
 * Saved stats are not loaded in Awake but in StartGame, so the static members that read the stats
 * without a null check need StartGame to have run first. Stats are saved whenever the app pauses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Jalvifen.LevelManagment;
using UnityEngine.SocialPlatforms;
using Jalvifen.Settings;
using Jalvifen.Mechanics;
using Prime31.MessageKit;
using Jalvifen.SocialTools;

namespace Jalvifen.Framework
{
    public class Engine : MonoBehaviour
    {
        public static Engine Instance;

        public const string NODE_TAG_NAME = "Node";

        private static Engine s_Instance;

        [SerializeField] private AppSettings m_MobileSettings;

        [SerializeField] private AppSettings m_PCSettings;

        [Header("Debug")]
        [SerializeField] private string m_LevelStats;

        [SerializeField] private bool m_RepeatUndo;

        private GameStats m_gameStats;
        private ScoreManager m_scoreManager = new ScoreManager();
        private AchievementsManager m_AchievementsManager;
        private UndoManager m_UndoManager = new UndoManager();
        private SolutionRecorder m_SolutionRecorder;

        AppSettings appSettings
        {
            // iPhone and Android players get the mobile settings, and every other platform, the
            // editor included, gets the desktop settings.
            get { return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ? m_MobileSettings : m_PCSettings; }
        }

        public static float screenInches
        {
            get {
                // The pixel diagonal comes from Pythagoras. For example, 1920 by 1080 gives about
                // 2203 pixels, which at 440 dpi is about 5.0 inches.
                float diagonalPixels = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height);
                // Screen.dpi is 0 when the device cannot report it, and -1 marks an unknown size
                // instead of dividing by zero.
                return (Screen.dpi <= 0f) ? -1f : (diagonalPixels / Screen.dpi);
            }
        }

        void Awake()
        {
            // A later copy, such as one placed in a scene that is loaded again, destroys itself
            // before subscribing anything, so each message is handled by one Engine.
            if (Instance != null)
            {
                Destroy(this.gameObject);
                return;
            }
            else
            {
                // The frame rate is taken from the platform settings, and only the surviving
                // instance applies it.
                Application.targetFrameRate = appSettings.TargetFrameRate;
                Instance = this;
                s_Instance = this;
            }

            DontDestroyOnLoad(this.gameObject);

            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            // Only the first instance reaches this line, so the dictionary Adds inside Initialise
            // run once per app session.
            AnalyticsManager.Initialise();

            m_SolutionRecorder = new SolutionRecorder(m_scoreManager);
            
            // InitGame waits two end-of-frame points and then restores the saved language.
            StartCoroutine(InitGame());

            // Undo messages go straight to the undo manager, and jump and trigger counts go to the
            // score manager. Level loading and completion are handled by methods of this class.
            MessageKit<IReversible>.addObserver(MessageType.RecordReversibleAction, m_UndoManager.SetUndoAction);
            MessageKit.addObserver(MessageType.UndoReversibleAction, m_UndoManager.ApplyUndoAction);
            MessageKit.addObserver(MessageType.ClearReversibleAction, m_UndoManager.ClearUndoAction);

            MessageKit<Level>.addObserver(MessageType.LevelLoadStarted, LevelLoadStarted);
            MessageKit.addObserver(MessageType.CompleteLevel, OnLevelComplete);
            MessageKit.addObserver(MessageType.PlayerCountJump, m_scoreManager.CountNewJump);
            MessageKit<WELVEREX_NodeObject>.addObserver(MessageType.TriggerNodeWithAttribute, m_scoreManager.CountNewTrigger);
        }

        private void LevelLoadStarted(Level level)
        {
            // Before a level starts, runtime bake data is cleared. Then the solution recorder,
            // score recording and the transport progress count are all started afresh for the new
            // level.
            RuntimeBakeManager.Clear();

            m_SolutionRecorder.StartRecorder();

            m_scoreManager.StartRecording(level);

            TransportationMechanism.InitProgressCount();
        }

        public static void UnlockLevel(Level level, bool setCurrentLevel = true)
        {
            s_Instance.m_gameStats.UnlockLevel(level, setCurrentLevel);
        }

        public static int SkipPoints
        {
            get
            {
                return s_Instance.m_gameStats.SkipPoints;
            }
        }

        public static bool SkipLevel(Level level)
        {
            return s_Instance.m_gameStats.SkipLevel(level);
        }

        void OnLevelComplete()
        {
            // This handles the parameterless CompleteLevel message, updates the stats, and then
            // reposts CompleteLevel carrying the score manager, so listeners of the typed message
            // see the final numbers.
            MessageKit<bool>.post(MessageType.ActivateCameraBlur, true);

            // One more jump is counted before recording stops, so it is included in the
            // CurrentJumps passed to the stats.
            m_scoreManager.CountNewJump();

            m_scoreManager.StopRecording();

            m_gameStats.OnLevelCompleted(LevelManager.CurrentLevel, m_scoreManager.CurrentScore, m_scoreManager.CurrentJumps, m_scoreManager.CurrentTriggers, m_scoreManager.CurrentDuration, m_scoreManager.CurrentSolution);

            MessageKit<ScoreManager>.post(MessageType.CompleteLevel, m_scoreManager);
        }

        void OnApplicationPause(bool pause)
        {
            if (pause)
            {
                // m_gameStats stays null until StartGame restores progress, so a pause before then
                // saves nothing.
                if (m_gameStats != null)
                {
                    m_gameStats.SaveStats();
                }
            }
        }

        IEnumerator InitGame()
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            PlayerPrefsManager.RetrieveLanguage();
        }

        public static void StartGame()
        {
            // The coroutine runs on the singleton, so Awake must have run before StartGame is
            // called.
            s_Instance.StartCoroutine(s_Instance.StartGameCoroutine());
        }

        IEnumerator StartGameCoroutine()
        {
            // Stats are loaded or created first, because both branches below read m_gameStats.
            restoreProgress();

            // A first-time player is sent to the tutorial level through a GoToLevel message. Other
            // players get god-mode unlocks if that mode is on, then the default level scene loads,
            // and the overlay fades in only after loading finishes.
            if (m_gameStats.m_IsFirstTime)
            {
                AnalyticsManager.ReportFirstOpen();

                MessageKit<Level>.post(MessageType.GoToLevel, Settings.Level.TutorialLevel);
            }
            else
            {
                if (m_gameStats.m_GodModeEnabled)
                {
                    UnlockLevelsGodMode();
                }

                yield return SceneManager.LoadSceneAsync(Settings.Level.DefaultLoadLevel.AssetPath);

                OverlayFadeUI.Instance.FadeIn();
            }
        }

        IEnumerator ShowMainMenu()
        {
            yield return new WaitForSeconds(0.3f);
            OverlayFadeUI.Instance.FadeIn();
        }

        //////////////////////// Navigation & Configuration API:

        public static void UnlockLevelsGodMode()
        {
            s_Instance.m_gameStats.UnlockLevelsGodMode(Settings.Level.AllLevels.ToArray());
        }

        public static void CompleteLevelGodMode(Level level)
        {
            s_Instance.m_gameStats.CompleteLevelGodMode(level);
        }

        //////////////////////// Utils API:

        public static AppSettings Settings
        {
            get
            {
                // This returns null before any Engine has woken, and otherwise picks mobile or
                // desktop settings as appSettings does.
                return (s_Instance == null) ? null : s_Instance.appSettings;
            }
        }

        /// <summary>
        /// These guarded accessors return false when no Engine exists yet, but they still need the
        /// stats to have been restored.
        /// </summary>
        public static bool IsFirstTime
        {
            get { return (s_Instance == null) ? false : s_Instance.m_gameStats.m_IsFirstTime; }
        }

        public static bool godModeEnabled
        {
            get
            {
                return (s_Instance == null) ? false : s_Instance.m_gameStats.m_GodModeEnabled;
            }
        }

        public static bool IsLevelAvailable(Level level)
        {
            return (s_Instance == null) ? false : s_Instance.m_gameStats.HasLevel(level);
        }

        public static bool IsLevelLocked(Level level)
        {
            // God mode reports every level as unlocked without consulting the stats.
            if (godModeEnabled)
            {
                return false;
            }

            return (s_Instance == null) ? false : s_Instance.m_gameStats.LevelIsLocked(level);
        }

        public static bool IsLevelCompletedOrSkipped(Level level)
        {
            // This is true when the stats mark the level as either completed or skipped.
            return (s_Instance == null) ? false : s_Instance.m_gameStats.LevelIsCompleted(level) || s_Instance.m_gameStats.LevelIsSkipped(level);
        }

        public static bool IsLevelCompleted(Level level)
        {
            return (s_Instance == null) ? false : s_Instance.m_gameStats.LevelIsCompleted(level);
        }

        public static bool reviewRequested
        {
            get
            {
                return s_Instance.m_gameStats.HasReviewRequested();
            }
            set
            {
                s_Instance.m_gameStats.SetReviewRequested(value);
            }
        }

        public static Level ContinueLevel
        {
            get
            {
                if (s_Instance == null)
                    return null;

                // The current level is stored as a string and turned back into a Level by
                // GetLevel. The result is null when no level is stored.
                string currentLevel = s_Instance.m_gameStats.CurrentLevel;
                return (currentLevel == null) ? null : currentLevel.GetLevel();
            }
        }

        public static int totalScore
        {
            get
            {
                return s_Instance.m_gameStats.totalScore;
            }
        }

        public static int GetLevelStars(Level level, int currentScore)
        {
            // A score is turned into a star count using the settings' quantization steps. This
            // overload rates the given score, while the overload below uses the stored score.
            return s_Instance.m_gameStats.GetLevelScoreQuantization(level, Settings.Score.QuantizationSteps, currentScore);
        }

        public static int GetLevelStars(Level level)
        {
            // Levels missing from the stats get 0 stars before any lookup is made.
            if (!IsLevelAvailable(level))
            {
                return 0;
            }

            return s_Instance.m_gameStats.GetLevelScoreQuantization(level, Settings.Score.QuantizationSteps);
        }

        public static void CacheAchievement(Achievement achievement)
        {
            // The achievement is stored by its underlying integer value.
            s_Instance.m_gameStats.CacheAchievement((int)achievement);
        }

        public static bool HasLevelAchievement(Level level)
        {
            // This is true when the level counts toward either the Climb or the Explore
            // achievement set.
            return s_Instance.m_gameStats.HasAchievementLevels(GameStats.AchLevelType.Climb, level) ||
                   s_Instance.m_gameStats.HasAchievementLevels(GameStats.AchLevelType.Explore, level);
        }

        public static LevelStats GetLevelStats(Level level)
        {
            return s_Instance.m_gameStats.GetLevelStats(level);
        }

        public static void ResetProgress()
        {
            // The stats are reset to the first level and first group, and then the platform's Game
            // Center achievements are reset as well.
            s_Instance.m_gameStats.ResetAll(Settings.Level.FirstLevel, Settings.Level.FirstGroup.GroupId, false);

            SocialTools.GameCenterManager.ResetAllAchievements();
        }

        private bool restoreProgress()
        {
            // Saved stats are loaded only when they exist and match the current version. Otherwise
            // fresh stats start at the first level and first group, and the method returns false.
            if (GameStats.HasGameStats && GameStats.IsCurrentVersion())
            {
                m_gameStats = GameStats.LoadStats();
                // Both branches build the achievements manager and the message subscriptions
                // against the stats object just assigned.
                m_AchievementsManager = new AchievementsManager(appSettings.Level.AllLevels, m_gameStats);
                SubscribeGameStatsObservers();

                return true;
            }
            else
            {
                m_gameStats = new GameStats(Settings.Level.FirstLevel, Settings.Level.FirstGroup.GroupId);
                m_AchievementsManager = new AchievementsManager(appSettings.Level.AllLevels, m_gameStats);
                SubscribeGameStatsObservers();

                return false;
            }
        }

        private void SubscribeGameStatsObservers()
        {
            // These subscriptions bind to this particular stats object, so they must be made after
            // m_gameStats is assigned.
            MessageKit.addObserver(MessageType.TutorialEnd, m_gameStats.OnCompleteTutorial);
            MessageKit<Level>.addObserver(MessageType.LevelLoadEnd, m_gameStats.OnLevelBegin);
        }
    }
}
