/*
 * Applies the language that PlayerPrefsManager posts (MessageType.SetLanguage): picks the font for
 * that language and has TextDatabaseManager load its texts. Lives in the boot scene under the
 * Engine, so that it observes the message from before the first post and across scene loads.
 */
using System;
using Prime31.MessageKit;
using TMPro;
using UnityEngine;
using WELVEREX.TextDB;

namespace WELVEREX.Language
{
    public class LanguageManager : MonoBehaviour
    {
        [Serializable]
        public class LanguageFontAsset
        {
            public SystemLanguage Language;
            public TMP_FontAsset FontAsset;
        }

        public static TMP_FontAsset currentFontAsset;

        [SerializeField] TMP_FontAsset m_DefaultFontAsset;
        [SerializeField] LanguageFontAsset[] m_LanguageFontAssets = new LanguageFontAsset[0];

        private void Awake()
        {
            currentFontAsset = m_DefaultFontAsset;
            MessageKit<SystemLanguage>.addObserver(Jalvifen.MessageType.SetLanguage, OnLanguage);
        }

        private void OnDestroy()
        {
            MessageKit<SystemLanguage>.removeObserver(Jalvifen.MessageType.SetLanguage, OnLanguage);
        }

        private void OnLanguage(SystemLanguage language)
        {
            currentFontAsset = m_DefaultFontAsset;
            foreach (LanguageFontAsset item in m_LanguageFontAssets)
            {
                if (item.Language == language)
                {
                    currentFontAsset = item.FontAsset;
                }
            }

            TextDatabaseManager.SetLanguage(language);
        }
    }
}
