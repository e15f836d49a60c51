/*
 * Builds and drives one level-group button. Awake loads the group's settings by id and hooks every
 * child button, and this object's own Button, to one click handler. Start reads the unlock state
 * and completion, creates one toggle per level and fills them in. A click on a locked group posts
 * a locked message; a click on an unlocked one plays a UI sound and posts the group settings for a
 * panel to show. A group that is hidden and still locked deactivates itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Jalvifen.Framework;
using TMPro;
using Prime31.MessageKit;
using Jalvifen.Settings;

namespace Jalvifen.UI.GroupLevels.New
{
    public class GroupLevelButton : MonoBehaviour
    {
        [SerializeField]
        private int m_GroupId;
        [SerializeField]
        private Button[] m_Buttons;
        [SerializeField]
        private TextMeshProUGUI m_Label;
        [SerializeField]
        private Transform m_LevelToggleContainer;
        [SerializeField]
        private Toggle m_LevelToggleTemplate;
        [SerializeField]
        private GameObject m_EnabledBall;
        [SerializeField]
        private GameObject m_DisableImage;
        private LerpAnimation m_LerpAnimation;
        private List<Toggle> m_ToggleList = new List<Toggle>();

        private LevelGroupSettings m_LevelGroupSettings;
        private bool m_IsUnlocked;
        private int m_CompletedLevels;

        #region Unity Methods
        private void Awake()
        {
            MessageKit<int>.addObserver(MessageType.CloseGroupLevelPanel, OnCloseGroupLevelPanel);

            // Engine.Settings must already exist in Awake; the group settings are looked up once
            // here and reused.
            m_LevelGroupSettings = Engine.Settings.Level.GetGroup(m_GroupId);

            for (int i = 0; i < m_Buttons.Length; i++)
            {
                // Child buttons get a fully transparent image, so they act as invisible extra
                // click areas.
                m_Buttons[i].image.color = new Color(0f, 0f, 0f, 0f);
                m_Buttons[i].onClick.AddListener(SelectGroupLevelPanel);
            }

            GetComponent<Button>().onClick.AddListener(SelectGroupLevelPanel);
        }

        private void Start()
        {
            Init();
        }

        private void OnDestroy()
        {
            MessageKit<int>.removeObserver(MessageType.CloseGroupLevelPanel, OnCloseGroupLevelPanel);
        }
        #endregion

        #region Callbacks
        private void OnCloseGroupLevelPanel(int groupId)
        {
        }

        private void SelectGroupLevelPanel()
        {
            if (!m_IsUnlocked)
            {
                MessageKit.post(MessageType.ShowLockedGroupLevel);
                return;
            }

            this.PlaySoundFx(Audio.SoundFxEvent.ButtonUi);
            ShowGroupLevelPanel();
        }
        #endregion

        #region Private Methods
        private void ShowGroupLevelPanel()
        {
            MessageKit<LevelGroupSettings>.post(MessageType.ShowGroupLevelPanel, m_LevelGroupSettings);
        }

        /// <summary>
        /// Runs from Start, after every Awake, so the settings and listeners already exist. Unlock
        /// state and completion are read only here and not refreshed by this class.
        /// </summary>
        private void Init()
        {
            m_IsUnlocked = m_LevelGroupSettings.IsUnlocked;
            m_CompletedLevels = m_LevelGroupSettings.CompletedLevelsCount;

            if (m_IsUnlocked) GroupLevelManager.LoadLevelSprites(m_LevelGroupSettings);

            m_Label.text = m_LevelGroupSettings.GroupName;

            for (int i = 0; i < m_LevelGroupSettings.Count; i ++)
            {
                Toggle loLevelToggle = Instantiate<Toggle>(m_LevelToggleTemplate, m_LevelToggleContainer);
                m_ToggleList.Add(loLevelToggle);
            }

            // The template is hidden only after cloning; each clone copies the template's active
            // state at Instantiate time, so the clones stay active.
            m_LevelToggleTemplate.gameObject.SetActive(false);

            UpdateUI();
        }

        private void UpdateUI()
        {
            bool[] loCompletedLevels = m_LevelGroupSettings.CompletedLevels;

            for(int i = 0; i < m_ToggleList.Count; i ++)
            {
                // Requires CompletedLevels to hold at least as many entries as the group's Count,
                // one for each toggle.
                bool loCompleted = loCompletedLevels[i];
                m_ToggleList[i].isOn = loCompleted;
                m_ToggleList[i].graphic.gameObject.SetActive(loCompleted);
                m_ToggleList[i].graphic.enabled = loCompleted;
            }

            if (m_DisableImage != null) m_DisableImage.SetActive(!m_IsUnlocked);
            m_EnabledBall.SetActive(m_IsUnlocked);

            // Runs last, so the toggles and images are already set even when the group then
            // disappears.
            if (m_LevelGroupSettings.Hidden && !m_IsUnlocked)
                gameObject.SetActive(false);
        }
        #endregion
    }
}
