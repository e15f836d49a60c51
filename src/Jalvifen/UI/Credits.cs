/*
 * Fills the attached TextMeshPro with three credit entries, each a name followed by a smaller
 * localized line, and rebuilds it with the current language font whenever the text database
 * initializes.
 */
using UnityEngine;
using TMPro;
using WELVEREX.Language;
using WELVEREX.TextDB;

namespace Jalvifen.UI
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class Credits : MonoBehaviour
    {
        private TextMeshProUGUI m_CreditsText;

        private void Start()
        {
            // Subscribing before the first UpdateText means a later database init re-renders the
            // text with new strings and font; OnDestroy removes the handler.
            TextDatabaseManager.OnTextDatabaseInit += UpdateText;

            m_CreditsText = GetComponent<TextMeshProUGUI>();

            UpdateText();
        }

        private void OnDestroy()
        {
            TextDatabaseManager.OnTextDatabaseInit -= UpdateText;
        }

        private void UpdateText()
        {
            m_CreditsText.font = LanguageManager.currentFontAsset;

            m_CreditsText.text = string.Format("{0}\n<size=23>{1}</size>\n\n{2}\n<size=23>{3}</size>\n\n{4}\n<size=23>{5}</size>", 
                "Alex Carter", TextDatabaseManager.T("TXT_CREDITS_ALEX"),
                "Sam Rivera", TextDatabaseManager.T("TXT_CREDITS_SAM"),
                "Jordan Blake", TextDatabaseManager.T("TXT_CREDITS_JORDAN"));
        }
    }
}
