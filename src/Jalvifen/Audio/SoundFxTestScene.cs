/*
 * Builds a test screen of beat buttons, one for each listed sound effect event, cloned from a
 * template into a container. It then hides the template and wires the exit button to play the UI
 * sound and return to the main menu.
 */
using Jalvifen.Audio;
using Jalvifen.Framework;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvifen.Audio
{
    public class SoundFxTestScene : MonoBehaviour
    {
        [SerializeField] private Transform m_Container;

        [SerializeField] private BeatButton m_ButtonTemplate;

        [SerializeField] private Button m_ExitButton;

        private void Start()
        {
            CreateButton(SoundFxEvent.CubeMovementBegin);
            CreateButton(SoundFxEvent.CubeReverseMovementBegin);

            CreateButton(SoundFxEvent.GetColorInstrument);
            CreateButton(SoundFxEvent.SetColorInstrument);

            CreateButton(SoundFxEvent.TapPortal);
            CreateButton(SoundFxEvent.EnterPortal);

            CreateButton(SoundFxEvent.MenuOpen);
            CreateButton(SoundFxEvent.MenuClose);

            // The template is hidden only after cloning, so every copy is instantiated from an
            // active object and stays visible.
            m_ButtonTemplate.gameObject.SetActive(false);

            m_ExitButton.onClick.AddListener(ToMainMenu);
        }

        private void ToMainMenu()
        {
            this.PlaySoundFx(SoundFxEvent.ButtonUi);
            this.GoToMainMenu(true);
        }

        private void CreateButton(SoundFxEvent sfxEvent)
        {
            BeatButton.Create(m_ButtonTemplate, m_Container, sfxEvent);
        }
    }
}
