/*
 * Static wrapper over PlayerPrefs for the language, the mute flags and the jumps-count display.
 * Flags are stored as ints 0 or 1. Language and the music and sound setters also broadcast the new
 * value through MessageKit so listeners react at once. The haptics setter writes straight to the
 * haptic plugin instead, and the jumps-count setter notifies no one.
 */
using UnityEngine;
using Prime31.MessageKit;
using iOSHapticPlugin;
using System;

namespace Jalvifen.Framework
{
    public static class PlayerPrefsManager
    {
        const string MUTE_MUSIC_PREF = "MuteMusic";
        const string MUTE_SOUNDFX_PREF = "MuteSoundFX";
        const string MUTE_HAPTICS_PREF = "MuteHaptics";
        const string LANGUAGE_PREF = "Language";
        const string JUMPS_COUNT_PREF = "JumpsCountInfo";

        /// <summary>
        /// On first run it stores the device language. In every case it broadcasts the language, so
        /// call it at startup to push the saved choice out. Enum.Parse throws if the stored string
        /// is not a SystemLanguage name.
        /// </summary>
        public static SystemLanguage RetrieveLanguage()
        {
            string language = PlayerPrefs.GetString(LANGUAGE_PREF);
            if (string.IsNullOrEmpty(language))
            {
                return SetApplicationSystemLanguage();
            }
            var lang = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
            MessageKit<SystemLanguage>.post(MessageType.SetLanguage, lang);
            return lang;
        }

        static SystemLanguage SetApplicationSystemLanguage()
        {
            PlayerPrefs.SetString(LANGUAGE_PREF, Application.systemLanguage.ToString());
            MessageKit<SystemLanguage>.post(MessageType.SetLanguage, Application.systemLanguage);
            return Application.systemLanguage;
        }

        /// <summary>
        /// The getter broadcasts only when nothing is stored yet, through
        /// SetApplicationSystemLanguage.
        /// </summary>
        public static SystemLanguage Language
        {
            get
            {
                string language = PlayerPrefs.GetString(LANGUAGE_PREF);
                if (string.IsNullOrEmpty(language))
                {

                    return SetApplicationSystemLanguage();
                }
                return (SystemLanguage)Enum.Parse(typeof(SystemLanguage), language);
            }
            set
            {
                PlayerPrefs.SetString(LANGUAGE_PREF, value.ToString());
                MessageKit<SystemLanguage>.post(MessageType.SetLanguage, value);
            }
        }

        public static bool MuteMusic
        {
            get
            {
                // An unset key reads as 1, so music starts muted until a value is saved. Sound
                // effects and haptics behave the same way.
                return Convert.ToBoolean(PlayerPrefs.GetInt(MUTE_MUSIC_PREF, 1));
            }
            set
            {
                PlayerPrefs.SetInt(MUTE_MUSIC_PREF, Convert.ToInt32(value));
                MessageKit<bool>.post(MessageType.MuteMusic, value);
            }
        }

        public static bool MuteSoundFX
        {
            get
            {
                return Convert.ToBoolean(PlayerPrefs.GetInt(MUTE_SOUNDFX_PREF, 1));
            }
            set
            {
                PlayerPrefs.SetInt(MUTE_SOUNDFX_PREF, Convert.ToInt32(value));
                MessageKit<bool>.post(MessageType.MuteSoundFX, value);
            }
        }

        public static bool MuteHaptics
        {
            get
            {
                return Convert.ToBoolean(PlayerPrefs.GetInt(MUTE_HAPTICS_PREF, 1));
            }
            set
            {
                PlayerPrefs.SetInt(MUTE_HAPTICS_PREF, Convert.ToInt32(value));
                // No message is posted; the value goes straight to the haptic plugin.
                iOSHapticFeedback.Instance.IsEnabled = value;
            }
        }

        public static bool ShowJumpsCountUi
        {
            get
            {
                // An unset key reads as 0, so the jumps count stays hidden by default.
                return Convert.ToBoolean(PlayerPrefs.GetInt(JUMPS_COUNT_PREF, 0));
            }
            set
            {
                PlayerPrefs.SetInt(JUMPS_COUNT_PREF, Convert.ToInt32(value));
            }
        }
    }
}
