/*
 * Shows the jump counter against the level's minimum and lets the player pin it visible. Each
 * m_MinJumpsTMPro entry pairs with the m_CurrentJumpsTMPro entry at the same index, so the second
 * array needs at least as many elements. Start writes the initial texts, restores the saved pin
 * state and subscribes to jump-count messages, which overwrite every current-count label.
 */
using Prime31.MessageKit;
using Jalvifen.Framework;
using Jalvifen.LevelManagment;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.UI
{
    public class CurrentJumpsUi : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI[] m_MinJumpsTMPro;
        [SerializeField] private TextMeshProUGUI[] m_CurrentJumpsTMPro;
        [SerializeField] private Button m_ShowHideButton;
        [SerializeField] private GameObject m_PinImage;
        [SerializeField] private GameObject m_PinnedImage;
        [SerializeField] private FadeCanvasGroupUI m_FadeCanvas;

        private bool m_IsPinned;
        
        private void Start()
        {
            for (var i = 0; i < m_MinJumpsTMPro.Length; i++)
            {
                // With MinimumJumps 12 the label reads "/ 12" and the counter starts at "0".
                m_MinJumpsTMPro[i].text = "/ " + LevelManager.CurrentLevel.MinimumJumps;
                m_CurrentJumpsTMPro[i].text = "0";
            }
            m_ShowHideButton.onClick.AddListener(PinButton);
            OnPinValueChanged(PlayerPrefsManager.ShowJumpsCountUi);
            MessageKit<int>.addObserver(MessageType.OnJumpCountChanged, UpdateUi);
        }

        private void PinButton()
        {
            OnPinValueChanged(!m_IsPinned);
        }

        /// <summary>
        /// Called from Start with the saved value as well as from the button, so it also writes
        /// that value back to ShowJumpsCountUi; the pin and pinned images are set to opposite
        /// states.
        /// </summary>
        private void OnPinValueChanged(bool value)
        {
            m_IsPinned = value;
            if(value) 
                m_FadeCanvas.FadeIn();
            else
                m_FadeCanvas.FadeOut();
            m_PinImage.SetActive(!value);
            m_PinnedImage.SetActive(value);
            PlayerPrefsManager.ShowJumpsCountUi = value;
        }

        private void OnDestroy()
        {
            MessageKit<int>.removeObserver(MessageType.OnJumpCountChanged, UpdateUi);
        }
        
        private void UpdateUi(int jumps)
        {
            for (var i = 0; i < m_MinJumpsTMPro.Length; i++)
            {
                m_CurrentJumpsTMPro[i].text = jumps.ToString();
            }
        }
    }
}
