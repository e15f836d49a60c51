/*
 * Main-menu button that resumes Engine.ContinueLevel: Start fills its image, optional title and
 * optional colour swatch from that level, or hides the button when there is none; a click disables
 * the base button and loads the level.
 */
using UnityEngine;
using UnityEngine.UI;
using Jalvifen.Framework;
using Jalvifen.LevelManagment;
using TMPro;

namespace Jalvifen.UI
{
    public class ContinueButton : ButtonManager
    {
        [SerializeField] private Image m_Image;
        [SerializeField] private TextMeshProUGUI m_Text;
        [SerializeField] private Image m_BackgroundColorImage;

        private Level m_Level;

        void UpdateUI()
        {
            m_Level = Engine.ContinueLevel;
            if (m_Level == null)
            {
                gameObject.SetActive(false);
                return;
            }
            
            m_Image.sprite = m_Level.MenuImage;
            
            if (m_Text != null) 
                m_Text.text = m_Level.LevelTitleFormatted();
                
            if (m_BackgroundColorImage != null)
                m_BackgroundColorImage.color = Engine.Settings.UI.BackgroundColor(m_Level.BackgroundColorIndex());
        }

        void Start()
        {
            UpdateUI();
        }

        protected override void OnClick()
        {
            // Made non-interactable first so repeated clicks cannot start a second load.
            m_Button.interactable = false;
            this.GoToLevel(m_Level);
        }
    }
}
