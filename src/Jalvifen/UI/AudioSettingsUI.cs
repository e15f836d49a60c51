/*
 * Mirrors three stored preferences into settings toggles and writes them back when the player
 * flips one. Awake loads each toggle from PlayerPrefsManager, then attaches a listener that stores
 * the new value and plays a selection-change haptic. The haptics toggle is wired only where
 * iOSHapticFeedback reports support; otherwise its object is hidden.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using iOSHapticPlugin;
using Jalvifen.Framework;

namespace Jalvifen.UI
{
    public class AudioSettingsUI : MonoBehaviour
    {
        [SerializeField] private UnityEngine.UI.Toggle musicToggle;
        [SerializeField] private UnityEngine.UI.Toggle soundFXToggle;
        [SerializeField] private UnityEngine.UI.Toggle m_HapticsToggle;


        void Awake()
        {
            // The value is assigned before the listener is attached, so loading it does not write
            // the preference back or fire a haptic.
            musicToggle.isOn = PlayerPrefsManager.MuteMusic;
            musicToggle.onValueChanged.AddListener(muteMusic);
 
            soundFXToggle.isOn = PlayerPrefsManager.MuteSoundFX;
            soundFXToggle.onValueChanged.AddListener(muteSoundFX);

            if (iOSHapticFeedback.Instance.IsSupported())
            {
                m_HapticsToggle.isOn = PlayerPrefsManager.MuteHaptics;
                m_HapticsToggle.onValueChanged.AddListener(OnHapticsToggleValueChange);
            }
            else
            {
                m_HapticsToggle.gameObject.SetActive(false);
            }
        }
        void muteMusic(bool isOn)
            {
                PlayerPrefsManager.MuteMusic=isOn;
                iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.SelectionChange);
            }
    
            void muteSoundFX(bool isOn)
            {          
                PlayerPrefsManager.MuteSoundFX=isOn;
                iOSHapticFeedback.Instance.Trigger (iOSHapticFeedback.iOSFeedbackType.SelectionChange);
            }
    
            void OnHapticsToggleValueChange(bool a_Value)
            {
                PlayerPrefsManager.MuteHaptics = a_Value;
                iOSHapticFeedback.Instance.Trigger(iOSHapticFeedback.iOSFeedbackType.SelectionChange);
            }
    }
}
