/*
 * Button that opens the achievements UI; it is interactable and coloured as such only while the
 * local social user is authenticated, refreshing in Awake and whenever GameCenterManager reports
 * authentication.
 */
using Jalvifen.SocialTools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Jalvifen.UI
{
    public class GameCenterButton : ButtonManager
    {
        [SerializeField]
        private Image m_Image;

        [SerializeField]
        private Color m_InteractableColor;

        [SerializeField]
        private Color m_NotInteractableColor;

        protected override void Awake()
        {
            base.Awake();

            GameCenterManager.onAuthenticated += UpdateUi;

            UpdateUi();
        }

        private void OnDestroy()
        {
            GameCenterManager.onAuthenticated -= UpdateUi;
        }

        void UpdateUi ()
        {
            m_Button.interactable = Social.localUser.authenticated;
            // The button image and the extra icon always share the same interactable or
            // non-interactable colour.
            m_Button.image.color = m_Button.interactable ? m_InteractableColor : m_NotInteractableColor;
            m_Image.color = m_Button.interactable ? m_InteractableColor : m_NotInteractableColor;
        }

        protected override void OnClick()
        {
            Social.ShowAchievementsUI();
        }
    }
}
