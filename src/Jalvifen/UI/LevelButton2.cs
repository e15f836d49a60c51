/*
 * One level tile in a group panel. Init stores the level, then UpdateUI sets image, lock state,
 * stars, best score and icons from Engine and the level's stats, and ShowStats tints and fills the
 * fill image from the star count. Init can run again on the same object for another level, as
 * GroupLevelManager reuses tiles from a pool. A click on an unlocked tile plays a sound, disables
 * the button and loads the level; on a locked one it posts ShowLockedGroupLevel instead.
 */
using Prime31.MessageKit;
using Jalvifen.Audio;
using Jalvifen.Framework;
using Jalvifen.Settings;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Jalvifen.LevelManagment;
using TMPro;

namespace Jalvifen.UI
{
    public class LevelButton2 : MonoBehaviour, IPointerClickHandler
    {
        [SerializeField] private Button m_Button;
        [SerializeField] private Image m_BackgroundColorImage;
        [SerializeField] private Image m_LevelImage;
        [SerializeField] private Image m_FillImage;
        [SerializeField] private GameObject m_OutlineObject;
        [SerializeField] private GameObject m_LockedObject;
        [SerializeField] private GameObject m_StartsContainer;
        [SerializeField] private Image[] m_StarImages;
        
        [SerializeField] private GameObject m_ScoreContainer;
        [SerializeField] private TextMeshProUGUI m_ScoreText;
        [SerializeField] private GameObject m_KeyIcon;
        [SerializeField] private GameObject m_AwardIcon;

        private Level m_Level;
        private bool m_IsLevelAvailable;

        public LevelButton2 Init(Level level, Color groupColor)
        {
            m_Level = level;
            UpdateUI();
            ShowStats(groupColor);
            gameObject.SetActive(true);
            return this;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private bool isInteractable
        {
            set => m_Button.interactable = value;
        }

        void UpdateUI()
        {
            // Re-enables the button, which GoToLevel disables when a level is chosen, before the
            // tile is reused.
            isInteractable = true;

            m_LevelImage.sprite = GroupLevelManager.GetLevelSprite(m_Level);
            m_IsLevelAvailable = !Engine.IsLevelLocked(m_Level);

            m_BackgroundColorImage.enabled = m_IsLevelAvailable;
            m_BackgroundColorImage.color =
                Engine.Settings.UI.BackgroundColor(m_Level.BackgroundColorIndex());

            m_OutlineObject.SetActive(m_IsLevelAvailable);
            m_LockedObject.SetActive(!m_IsLevelAvailable);
            m_FillImage.gameObject.SetActive(m_IsLevelAvailable);

            // Stars show only for levels that are both unlocked and completed.
            m_StartsContainer.SetActive(m_IsLevelAvailable && Engine.IsLevelCompleted(m_Level));

            m_ScoreText.enabled = m_IsLevelAvailable;

            // Image i gets the filled colour when i is below the star count: with three images and
            // 2 stars, images 0 and 1 use StarColor and image 2 uses EmptyStarColor.
            for (int i = 0; i < m_StarImages.Length; i++)
            {
                if (i < Engine.GetLevelStars(m_Level))
                {
                    m_StarImages[i].color =
                        Engine.Settings.UI.StarColor(m_Level.BackgroundColorIndex());
                }
                else
                {
                    m_StarImages[i].color = Engine.Settings.UI.EmptyStarColor;
                }
            }

            
            var levelStats = m_Level.GetLevelStats();
            var levelScore = levelStats.BestScore;
            
            m_ScoreText.text = levelStats.BestScore.ToString();

            m_ScoreContainer.SetActive(levelScore > 0 && m_IsLevelAvailable);
            m_KeyIcon.SetActive(levelStats.Status == LevelProgress.Skipped);
            // The award shows for a completed level whose recorded minimum jumps beat the level's
            // target, e.g. 9 recorded against 10.
            m_AwardIcon.SetActive(levelStats.MinimumJumps < m_Level.MinimumJumps &&
                                  levelStats.Status == LevelProgress.Completed);

            // Clearing first keeps repeated Init calls from stacking listeners, so one click loads
            // one level.
            m_Button.onClick.RemoveAllListeners();
            m_Button.onClick.AddListener(GoToLevel);
        }

        void GoToLevel()
        {
            if (!m_IsLevelAvailable)
            {
                // The button stays interactable here, so a locked tile can be clicked again.
                MessageKit.post(MessageType.ShowLockedGroupLevel);
                return;
            }
            this.PlaySoundFx(SoundFxEvent.ButtonUi);
            isInteractable = false;
            // Resolves to the GoToLevel extension that takes a Level, not this parameterless
            // method.
            this.GoToLevel(m_Level);
        }

        void ShowStats(Color groupColor)
        {
            m_FillImage.color = groupColor;
            m_FillImage.fillAmount =
                Engine.Settings.UI.GetScoreImageFillAmounts(Engine.GetLevelStars(m_Level));
        }

        public void OnPointerClick(PointerEventData eventData)
        {
        }
    }
}
