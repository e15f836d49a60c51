/*
 * Shows the list of levels in one level group and caches their icon sprites. The instance
 * registers itself in a static field so the static LoadLevelSprites and GetLevelSprite can fill
 * and read its sprite dictionary keyed by asset path. Messages open the panel animated or
 * instantly; Refresh rebuilds it from a pool of LevelButton2 copies; closing posts the group id
 * and, after an instant first opening, a one-time close message. On the first Awake after app
 * start it fades the group images from the main-menu colour to the default group colour.
 */
using System.Collections.Generic;
using System.Linq;
using Prime31.MessageKit;
using Jalvifen.Framework;
using Jalvifen.Settings;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Jalvifen.LevelManagment;
using Jalvifen.Audio;

namespace Jalvifen.UI
{
    public class GroupLevelManager : MonoBehaviour
    {
        #region Text Serialized Fields

        [Header("Panels")] 
        [SerializeField] private TextMeshProUGUI m_GroupLabel;
        [SerializeField] private RectTransform m_Container;
        [SerializeField] private LevelButton2 m_LevelButtonTemplate;
        [SerializeField] private Transform m_Info;
        [SerializeField] private Button m_LabelButton;
        [SerializeField] private Button m_BackButton;

        [SerializeField] private Image[] m_UiGroupImages;

        [SerializeField] private GenericMenuAnimatorUi m_LevelsCanvasAnimator;

        #endregion

        private int m_CurrentGroupId;
        private List<LevelButton2> m_LevelButtonsPool = new List<LevelButton2>();
        private LerpAnimation m_FadeLerpAnimation;
        /// <summary>
        /// Set by ShowFirst and cleared by the first ClosePanel after it, so
        /// CloseGroupLevelPanelFirstTime is posted once per instant opening.
        /// </summary>
        private bool m_FirstTimeFromMainGame;
        /// <summary>
        /// Static, so it stays false across later scene loads once the first Awake has run.
        /// </summary>
        private static bool s_FirstTimeAppOpened = true;
        private static readonly Vector2 ZERO_VECTOR_2 = new Vector2(0, 0);
        private Dictionary<string, Sprite> m_LevelSprite = new Dictionary<string, Sprite>();
        /// <summary>
        /// The last instance to run Awake; the static sprite methods act on it and do nothing or
        /// return null while it is unset.
        /// </summary>
        private static GroupLevelManager s_Instance;

        private const float WHITE_COLOR_ID = 0f;
        private const float BG_COLOR_ID = 1f;

        public static void LoadLevelSprites(LevelGroupSettings group)
        {
            if (s_Instance == null)
            {
                return;
            }

            foreach (var levelForSprite in group.LevelsList)
            {
                // Already-cached paths are skipped, so loading the same group twice does no new
                // Resources loads; a missing icon is cached as the null that Resources.Load
                // returns.
                if (!s_Instance.m_LevelSprite.ContainsKey(levelForSprite.AssetPath))
                {
                    s_Instance.m_LevelSprite.Add(levelForSprite.AssetPath,
                        Resources.Load<Sprite>($"Icons/{levelForSprite.AssetPath}"));
                }
            }
        }
        
        public static Sprite GetLevelSprite(Level level)
        {
            if (s_Instance == null)
                return null;
            
            // A path cached as null returns null here without the warning; only paths never loaded
            // log it.
            if (s_Instance.m_LevelSprite.ContainsKey(level.AssetPath))
            {
                return s_Instance.m_LevelSprite[level.AssetPath];
            }
            else
            {
                Debug.LogWarningFormat("Level sprite {0} is missing.", level.AssetPath);
                return null;
            }
        }

        #region unity methods

        private void Awake()
        {
            Cursor.visible = true;

            s_Instance = this;

            MessageKit<LevelGroupSettings>.addObserver(MessageType.ShowGroupLevelPanel, Show);
            MessageKit<LevelGroupSettings>.addObserver(MessageType.ShowGroupLevelPanelFirst, ShowFirst);

            m_LevelButtonTemplate.Hide();

            // Add close action
            m_LabelButton.onClick.AddListener(ClosePanel);
            m_BackButton.onClick.AddListener(ClosePanel);

            // FadeIn starts the colour lerp after a 0.4 second delay; on later Awakes the images
            // take the default group colour at once and no LerpAnimation is created.
            if (s_FirstTimeAppOpened)
            {
                SetColor(Engine.Settings.UI.mainMenubackgroundColor);
                m_FadeLerpAnimation = gameObject.AddComponent<LerpAnimation>();
                Invoke(nameof(FadeIn), 0.4f);
                s_FirstTimeAppOpened = false;
            }
            else
            {
                SetColor(Engine.Settings.UI.defaultGroupColor);
            }
        }

        private void OnDestroy()
        {
            MessageKit<LevelGroupSettings>.removeObserver(MessageType.ShowGroupLevelPanel, Show);
            MessageKit<LevelGroupSettings>.removeObserver(MessageType.ShowGroupLevelPanelFirst, ShowFirst);
        }

        #endregion

        #region show/hide methods

        void ShowFirst(LevelGroupSettings levelGroupSettings)
        {
            this.ShowInstantly(levelGroupSettings);
            // Set after ShowInstantly, which returns early on null, so the flag is set even when
            // nothing was shown.
            m_FirstTimeFromMainGame = true;
        }

        private void ShowInstantly(LevelGroupSettings levelGroupSettings)
        {
            if (levelGroupSettings == null)
                return;

            Refresh(levelGroupSettings);
            // Each opening places the button container at anchored position (0,0), whatever
            // position it had before.
            m_Container.anchoredPosition = ZERO_VECTOR_2;
            m_LevelsCanvasAnimator.OpenInstantly();
        }

        void Show(LevelGroupSettings levelGroupSettings)
        {
            if (levelGroupSettings == null)
                return;

            Refresh(levelGroupSettings);
            m_Container.anchoredPosition = ZERO_VECTOR_2;
            m_LevelsCanvasAnimator.Open();
        }

        void ClosePanel()
        {
            m_LevelsCanvasAnimator.Close();
            MessageKit<int>.post(MessageType.CloseGroupLevelPanel, m_CurrentGroupId);
            if (m_FirstTimeFromMainGame)
            {
                MessageKit.post(MessageType.CloseGroupLevelPanelFirstTime);
                m_FirstTimeFromMainGame = false;
            }
        }

        #endregion

        void Refresh(LevelGroupSettings levelGroupSettings)
        {
            m_GroupLabel.text = levelGroupSettings.GroupName;

            m_CurrentGroupId = levelGroupSettings.GroupId;
            for (int i = 0; i < levelGroupSettings.Count; i++)
            {
                // Buttons are reused by index: after an 8-button pool, a 5-level group re-inits
                // buttons 0–4 and hides 5–7, while a 10-level group re-inits all 8 and
                // instantiates 2 more.
                if (i < m_LevelButtonsPool.Count)
                {
                    m_LevelButtonsPool[i].Init(levelGroupSettings.LevelsList[i], levelGroupSettings.GroupColorTransparent);
                }
                else
                {
                    m_LevelButtonsPool.Add(Instantiate(m_LevelButtonTemplate, m_Container)
                        .Init(levelGroupSettings.LevelsList[i], levelGroupSettings.GroupColorTransparent));
                }
            }

            for (int i = levelGroupSettings.Count; i < m_LevelButtonsPool.Count; i++)
            {
                m_LevelButtonsPool[i].Hide();
            }

            // Runs after the loop, since Instantiate appends new buttons as last children of
            // m_Container.
            m_Info.parent.SetAsFirstSibling();
            m_BackButton.transform.parent.SetAsLastSibling();
        }

        [ContextMenu("Fade In")]
        void FadeIn()
        {
            // Lerps from 1 to 0; Update feeds that value into Color.Lerp(defaultGroupColor,
            // mainMenubackgroundColor, t), so the images go from the main-menu colour at t = 1 to
            // the default group colour at t = 0.
            m_FadeLerpAnimation.Lerp(BG_COLOR_ID, WHITE_COLOR_ID, Engine.Settings.UI.groupImageFadeDuration);
        }

        [ContextMenu("Fade Out")]
        void FadeOut()
        {
            m_FadeLerpAnimation.Lerp(WHITE_COLOR_ID, BG_COLOR_ID, Engine.Settings.UI.groupImageFadeDuration);
        }

        void SetColor(Color color)
        {
            for (int i = 0; i < m_UiGroupImages.Length; i++)
            {
                m_UiGroupImages[i].color = color;
            }
        }

        void Update()
        {
            // The null check covers every Awake after the first, where no LerpAnimation is added.
            if (m_FadeLerpAnimation != null && m_FadeLerpAnimation.isAnimate)
            {
                SetColor(Color.Lerp(Engine.Settings.UI.defaultGroupColor, Engine.Settings.UI.mainMenubackgroundColor,
                    m_FadeLerpAnimation.currentValue));
            }
        }
    }
}
