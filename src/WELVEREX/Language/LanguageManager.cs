/*
 * Applies the language that PlayerPrefsManager posts (MessageType.SetLanguage): has
 * TextDatabaseManager load its texts. Lives in the boot scene under the
 * Engine, so that it observes the message from before the first post and across scene loads.
 */
using Prime31.MessageKit;
using TMPro;
using UnityEngine;
using WELVEREX.TextDB;

namespace WELVEREX.Language
{
    public class LanguageManager : MonoBehaviour
    {
        public static TMP_FontAsset currentFontAsset;

        private void Awake()
        {
            MessageKit<SystemLanguage>.addObserver(Jalvifen.MessageType.SetLanguage, OnLanguage);
        }

        private void OnDestroy()
        {
            MessageKit<SystemLanguage>.removeObserver(Jalvifen.MessageType.SetLanguage, OnLanguage);
        }

        private void OnLanguage(SystemLanguage language)
        {
            TextDatabaseManager.SetLanguage(language);
        }
    }
}
