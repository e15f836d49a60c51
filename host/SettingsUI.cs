// Unity's part of the settings UI that a scene holds (the main menu; the tutorial holds the language panel):
// the settings button and panel (sound, music and haptics toggles, language, instructions, sound test)
// and the language panel with one button per shipped language.
using Jalvifen.Audio;
using Jalvifen.UI;
using UnityEngine;
using UnityEngine.UI;
using static Host.BootExtras;

namespace Host
{
    public static class SettingsUI
    {
        /// <summary>Builds the settings button, its panel and the language panel under a scene's canvas.</summary>
        public static void Build(Transform parent)
        {
            GenericMenuAnimatorUi settings = Panel("SettingsPanel", parent, "settings");
            Sounding("SettingsButton", parent, SoundFxEvent.MenuOpen).onClick.AddListener(settings.Open);
            Transform panel = settings.transform;

            GameObject audio = UI("AudioSettings", panel);
            AudioSettingsUI audioSettings = audio.AddComponent<AudioSettingsUI>();
            Scenes.Set(audioSettings, "musicToggle", Toggle("MusicToggle", audio.transform));
            Scenes.Set(audioSettings, "soundFXToggle", Toggle("SoundFxToggle", audio.transform));
            Scenes.Set(audioSettings, "m_HapticsToggle", Toggle("HapticsToggle", audio.transform));

            BootExtras.Button("LanguageButton", panel).gameObject.AddComponent<LanguagePanelButton>();
            GameObject instructions = UI("InstructionsButton", panel);
            instructions.AddComponent<Image>();
            instructions.AddComponent<InstructionsButton>();
            BootExtras.Button("AudioTestButton", panel).gameObject.AddComponent<AudioTestSceneButton>();
            ProgressUI.Build(parent, panel);
            Sounding("SettingsCloseButton", panel, SoundFxEvent.MenuClose).onClick.AddListener(settings.Close);

            BuildLanguagePanel(parent);
        }

        /// <summary>The language panel (SelectLanguagePanel, opened by message 4012); its menu animator.</summary>
        public static GenericMenuAnimatorUi BuildLanguagePanel(Transform parent)
        {
            GenericMenuAnimatorUi menu = Panel("LanguagePanel", parent, "language");
            GameObject buttons = UI("LanguageButtons", menu.transform);
            foreach (var language in new[] { (SystemLanguage.English, "English"), (SystemLanguage.French, "Français") })
            {
                Button button = BootExtras.Button("Language_" + language.Item1, buttons.transform);
                Scenes.Set(button.gameObject.AddComponent<SelectLanguageButton>(), "m_SystemLanguage", language.Item1);
                Label("Label", button.transform, language.Item2);
            }
            SelectLanguagePanel panel = menu.gameObject.AddComponent<SelectLanguagePanel>();
            Scenes.Set(panel, "m_CloseButton", BootExtras.Button("LanguageCloseButton", menu.transform));
            Scenes.Set(panel, "m_MenuAnimatorUi", menu);
            Scenes.Set(panel, "m_LanguageButtonsContainer", buttons.transform);
            return menu;
        }

        // A button whose click also plays a sound through its PlaySoundFxBehaviour.
        private static Button Sounding(string name, Transform parent, SoundFxEvent sound)
        {
            Button button = BootExtras.Button(name, parent);
            PlaySoundFxBehaviour player = button.gameObject.AddComponent<PlaySoundFxBehaviour>();
            Scenes.Set(player, "soundFxEvent", sound);
            button.onClick.AddListener(player.SendSoundEvent);
            return button;
        }

        private static Toggle Toggle(string name, Transform parent)
        {
            GameObject go = UI(name, parent);
            go.AddComponent<Image>();
            return go.AddComponent<Toggle>();
        }
    }
}
