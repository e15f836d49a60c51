/*
 * Shows a row of bars that counts how many more completed or skipped levels a group needs to meet
 * a condition. Init clones one hidden bar for each level the condition requires. UpdateUI then
 * runs at start and whenever CloseGroupLevelPanelFirstTime arrives: it hides all bars and reveals
 * the remaining count one at a time, 0.1 seconds apart. In god mode the object deactivates and
 * skips updates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Jalvifen.Settings;
using Jalvifen.Framework;
using Prime31.MessageKit;

namespace Jalvifen.UI.GroupLevels.New
{
    public class GroupLevelConnector : MonoBehaviour
    {
        /// <summary>
        /// Static, so every connector reuses one wait object instead of creating one for each bar.
        /// </summary>
        private static WaitForSeconds s_WaitForSeconds = new WaitForSeconds(0.1f);

        [SerializeField]
        private LevelGroupCondition m_Condition;
        [SerializeField]
        private Transform m_Container;
        [SerializeField]
        private GameObject m_BarTemplate;

        private List<GameObject> m_BarsList = new List<GameObject>();
        private LevelGroupSettings m_GroupSettings;

        #region Unity Methods
        private void Awake()
        {
            MessageKit.addObserver(MessageType.CloseGroupLevelPanelFirstTime, UpdateUI);
        }

        private void OnDestroy()
        {
            MessageKit.removeObserver(MessageType.CloseGroupLevelPanelFirstTime, UpdateUI);
        }

        private void Start()
        {
            if (Engine.godModeEnabled)
            {
                gameObject.SetActive(false);
                return;
            }

            Init();
        }

        #endregion

        #region Private Methods
        private void Init()
        {
            m_BarTemplate.SetActive(false);
            m_GroupSettings = Engine.Settings.Level.GetGroup(m_Condition.GroupId);

            for (int i = 0; i < m_Condition.CompletedLevels; i++)
            {
                GameObject loBar = Instantiate<GameObject>(m_BarTemplate, m_Container);
                loBar.SetActive(false);
                m_BarsList.Add(loBar);
            }

            UpdateUI();
        }

        private void UpdateUI()
        {
            if (Engine.godModeEnabled) return;

            for (int i = 0; i < m_BarsList.Count; i++) m_BarsList[i].SetActive(false);

            // With a condition of 5 and 3 levels done, 2 bars appear; with 5 or more done, or with
            // the group locked, the connector hides.
            int loRemnant = m_Condition.CompletedLevels - m_GroupSettings.CompletedAndSkippedLevelsCount;

            if (!m_GroupSettings.IsUnlocked || loRemnant <= 0)
            {
                gameObject.SetActive(false);
                return;
            }

            gameObject.SetActive(true);
            // Stops any earlier reveal so that two coroutines do not switch the same bars.
            StopAllCoroutines();
            StartCoroutine(UpdateBars(loRemnant));
        }

        IEnumerator UpdateBars(int levelsToComplete)
        {
            for (int i = 0; i < levelsToComplete; i++)
            {
                yield return s_WaitForSeconds;
                m_BarsList[i].SetActive(true);
            }
        }
        #endregion
    }
}
