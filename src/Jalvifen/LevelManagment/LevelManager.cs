/*
 * Loads scenes in answer to MessageKit messages, wrapping each load in a fade-out and fade-in with
 * input turned off. Each request goes through a LoadLevel overload that rejects it while a load
 * runs, clears condition flags and starts loadLevelCoroutine; the Level overload also shifts the
 * current level into m_PreviousLevel. The coroutine posts LevelLoadStarted,
 * LevelLoadCompletedBeforeFadeIn and LevelLoadEnd in that order, and the observers added in Awake
 * are removed in OnDestroy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using beyond.Inputs;
using Prime31.MessageKit;
using Jalvifen.FX;
using Jalvifen.HintSystem;
using Jalvifen.Settings;
using Jalvifen.UI;
using Jalvifen.Framework;
using Object = System.Object;

namespace Jalvifen.LevelManagment
{
    public class LevelManager : MonoBehaviour
    {
        [SerializeField] private GameObject m_EventSystem;

        public static int LevelCount => SceneManager.sceneCountInBuildSettings;
        public static Level CurrentLevel => m_CurrentLevel;
        public static string CurrentLevelName => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Static so CurrentLevel can be read without a reference; only the Level overloads of
        /// LoadLevel update it.
        /// </summary>
        private static Level m_CurrentLevel;
        private Level m_PreviousLevel;

        private bool levelIsLoading;

        /// <summary>
        /// Cached once and reused for both end-of-frame waits of every load.
        /// </summary>
        private WaitForEndOfFrame m_WaitForEndOfFrame;


        //INTERNAL
        private void Awake()
        {
            m_WaitForEndOfFrame = new WaitForEndOfFrame();

            MessageKit<bool>.addObserver(MessageType.GoToMainMenu , LoadMainMenu);
            MessageKit<Level>.addObserver(MessageType.GoToLevel , LoadLevel);
            MessageKit<string>.addObserver(MessageType.GoToLevel , LoadLevel);
            MessageKit.addObserver(MessageType.GoToNextLevel , LoadNextLevel);
            MessageKit.addObserver(MessageType.GoToFirstLevel , LoadFirstLevel);
            // ReplayLevel carries two callbacks: one run just before the scene load starts and one
            // once it has finished.
            MessageKit<Action,Action>.addObserver(MessageType.ReplayLevel, LoadSameLevel);
        }

        private void OnDestroy()
        {
            MessageKit<bool>.removeObserver(MessageType.GoToMainMenu , LoadMainMenu);
            MessageKit<Level>.removeObserver(MessageType.GoToLevel , LoadLevel);
            MessageKit<string>.removeObserver(MessageType.GoToLevel , LoadLevel);
            MessageKit.removeObserver(MessageType.GoToNextLevel , LoadNextLevel);
            MessageKit.removeObserver(MessageType.GoToFirstLevel , LoadFirstLevel);
            MessageKit<Action,Action>.removeObserver(MessageType.ReplayLevel, LoadSameLevel);
        }

        private static void InitLevel()
        {
            WELVEREX_Behaviour.ClearConditionFlags();
        }

        private void LoadFirstLevel()
        {
            LoadLevel(Engine.Settings.Level.FirstLevel);
        }

        private void LoadSameLevel(Action onPreload, Action callback)
        {
            LoadLevel(m_CurrentLevel, onPreload, callback);
        }

        /// <summary>
        /// Set by LoadMainMenu, then read and cleared near the end of the next load.
        /// </summary>
        private bool m_ShowGroupLevel;

        private void LoadMainMenu(bool showGroupLevel)
        {
            m_ShowGroupLevel = showGroupLevel;
            // Going through the Level overload stores the level being left as m_PreviousLevel,
            // which the group panel reads later.
            LoadLevel(Engine.Settings.Level.DefaultLoadLevel);
        }

        private void LoadNextLevel()
        {
            LoadLevel(m_CurrentLevel.NextAvailableLevel());
        }
        
        private void LoadLevel(Level level)
        {
            LoadLevel(level, null, null);
        }

        private void LoadLevel(Level level, Action onPreload, Action callback)
        {
            // StartCoroutine runs the coroutine up to its first yield at once, so levelIsLoading
            // is already true when this call returns and a second request in the same frame is
            // rejected.
            if (levelIsLoading) return;

            InitLevel();
            m_PreviousLevel = m_CurrentLevel;
            m_CurrentLevel = level;
            StartCoroutine(loadLevelCoroutine(level.AssetPath, onPreload, callback));
        }

        private void LoadLevel(string sceneName)
        {
            if (levelIsLoading) return;

            InitLevel();
            // This overload leaves m_CurrentLevel and m_PreviousLevel unchanged, so messages
            // posted during this load carry the previously loaded Level.
            StartCoroutine(loadLevelCoroutine(sceneName));
        }

        /// <summary>
        /// The coroutine runs on this component, so it only continues after the Single-mode load if
        /// this object survives the scene change.
        /// </summary>
        private IEnumerator loadLevelCoroutine(string sceneName, Action onPreloadLevel = null, Action callback = null)
        {
            PanelManagerUI.Clear();

            // Turning off the event system and taps keeps clicks and taps from reaching either
            // scene during the transition.
            m_EventSystem.SetActive(false);
            InputManager.tapEnable = false;
            MessageKit.post(MessageType.LevelLoadStarted);
            MessageKit<Level>.post(MessageType.LevelLoadStarted, m_CurrentLevel);

            levelIsLoading = true;
            while (OverlayFadeUI.Instance == null) yield return null;
            yield return new WaitForSeconds(OverlayFadeUI.Instance.FadeOut());
            HintSystemManager.HintEnabled = false;
            if (onPreloadLevel != null) onPreloadLevel();

            AsyncOperation op = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);

            yield return op;                //Wait for load scene
            yield return m_WaitForEndOfFrame; // Wait for all scene to be initialized
            // Collects garbage and unloads assets no longer referenced now that the old scene is
            // gone.
            GC.Collect();
            Resources.UnloadUnusedAssets();
            yield return m_WaitForEndOfFrame; // Wait for the fonts to get loaded
            if(callback != null) callback();
            
            MessageKit<Level>.post(MessageType.LevelLoadCompletedBeforeFadeIn, m_CurrentLevel);
            
            if (m_ShowGroupLevel)
            {
                // Shows the group panel for the level just left, e.g. leaving a level for the menu
                // with showGroupLevel true opens that level's group first.
                MessageKit<LevelGroupSettings>.post(MessageType.ShowGroupLevelPanelFirst, m_PreviousLevel.Group());
                m_ShowGroupLevel = false;
            }
            
            // Input comes back after half the fade-in time, so the player can act while the
            // overlay is still fading.
            yield return new WaitForSeconds(OverlayFadeUI.Instance.FadeIn() / 2f);

            levelIsLoading = false;
            InputManager.tapEnable = true;
            m_EventSystem.SetActive(true);
            
            MessageKit<Level>.post(MessageType.LevelLoadEnd, m_CurrentLevel);
        }

        //INTERNAL
    }
}
