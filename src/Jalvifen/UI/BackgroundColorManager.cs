/*
 * Builds the background colour picker and applies colour changes to a background camera. Awake
 * subscribes to the level-loaded message and fills m_BackgroundColorButtons from the buttons
 * placed in m_ColorButtons or, when that array is empty, from one template copy per configured
 * colour. A level load applies the level's colour at once. A swatch click first sweeps
 * transitionImage across in the new colour, with Update driving it from a LerpAnimation, and
 * commits the colour only in the animation's completion callback. Committing updates the camera,
 * the current level's stats and onBackgroundColorChanged subscribers.
 */
using System;
using System.Collections.Generic;
using Prime31.MessageKit;
using UnityEngine;
using UnityEngine.UI;
using Jalvifen.Framework;
using Jalvifen.LevelManagment;

namespace Jalvifen.UI
{
    public class BackgroundColorManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so subscribers hear changes from any instance; it receives the new colour and
        /// its index.
        /// </summary>
        public static Action<Color, int> onBackgroundColorChanged;
     
        [SerializeField] private BackgroundColorButton buttonTemplate;
        [SerializeField] private Transform buttonsContainer;
        [SerializeField] private Camera backgroundCamera;
        [SerializeField] private Image transitionImage;

        [SerializeField] private BackgroundColorButton[] m_ColorButtons;

        private LerpAnimation transitionLerpAnim;
        private List<BackgroundColorButton> m_BackgroundColorButtons = new List<BackgroundColorButton>();

        private void Awake()
        {
            MessageKit<Level>.addObserver(MessageType.LevelLoadCompletedBeforeFadeIn, InitBackgroundColor);

            transitionLerpAnim = gameObject.AddComponent<LerpAnimation>();

            buttonTemplate.gameObject.SetActive(false);
            
            // Button i is bound to colour index i in both branches, so list position, colour index
            // and the index passed back on click agree.
            if (m_ColorButtons.Length > 0)
            {
                for (int i = 0; i < m_ColorButtons.Length; i++)
                {
                    m_BackgroundColorButtons.Add(
                        m_ColorButtons[i].Init(Engine.Settings.UI.BackgroundColor(i), i, SetBackgroundColor));
                }
            }
            else
            {
                for (var i = 0; i < Engine.Settings.UI.BackgroundColorsCount; i++)
                {
                    m_BackgroundColorButtons.Add(
                        Instantiate(buttonTemplate, buttonsContainer)
                            .Init(Engine.Settings.UI.BackgroundColor(i), i, SetBackgroundColor));
                }
            }
        }

        private void OnDestroy()
        {
            MessageKit<Level>.removeObserver(MessageType.LevelLoadCompletedBeforeFadeIn, InitBackgroundColor);
        }

        /// <summary>
        /// Runs on level load; applies the level's colour with no transition and highlights the
        /// matching swatch, e.g. index 2 selects only the third button.
        /// </summary>
        private void InitBackgroundColor(Level level)
        {
            int colorIndex = level.BackgroundColorIndex();
            this.SetBackgroundColorCallback(colorIndex);
            for (int i = 0; i < m_BackgroundColorButtons.Count; i++)
            {
                m_BackgroundColorButtons[i].Select(colorIndex == i);
            }
        }

        private void SetBackgroundColor(int colorIndex)
        {
            var currentColor = Engine.Settings.UI.BackgroundColor(colorIndex);
            // Fill starts at 0 so the sweep grows from empty; Update copies the lerp value, going
            // 0 to 1 over BackgroundColorTransitionDuration, into fillAmount.
            transitionImage.fillAmount = 0;
            
            transitionImage.color = currentColor;
            transitionImage.gameObject.SetActive(true);

            transitionLerpAnim.Lerp(0, 1, Engine.Settings.UI.BackgroundColorTransitionDuration,
                () => this.SetBackgroundColorCallback(colorIndex));

            // The highlight moves immediately on click, before the colour is committed.
            for (int i = 0; i < m_BackgroundColorButtons.Count; i++)
            {
                m_BackgroundColorButtons[i].Select(colorIndex == i);
            }
        }

        private void SetBackgroundColorCallback(int colorIndex)
        {
            var newValue = Engine.Settings.UI.BackgroundColor(colorIndex);
            backgroundCamera.backgroundColor = newValue;
            transitionImage.fillAmount = 0;
            // Also reached from InitBackgroundColor, so a level load writes its own index back to
            // the stats as well.
            Extensions.GetLevelStats(LevelManager.CurrentLevel).BackgroundColor = colorIndex;

            if (onBackgroundColorChanged != null)
                onBackgroundColorChanged(newValue, colorIndex);
        }

        private void Update()
        {
            if (transitionLerpAnim.isAnimate)
            {
                transitionImage.fillAmount = transitionLerpAnim.currentValue;
            }
            else
            {
                // Hides the overlay whenever no lerp is running; the activeSelf check avoids
                // calling SetActive every frame.
                if (transitionImage.gameObject.activeSelf)
                {
                    transitionImage.gameObject.SetActive(false);
                }
            }
        }

        private void SetColorByKeyboard()
        {
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                SetBackgroundColor(3);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2))
            {
                SetBackgroundColor(4);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                SetBackgroundColor(2);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                SetBackgroundColor(1);
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                SetBackgroundColor(0);
            }
        }
    }
}
