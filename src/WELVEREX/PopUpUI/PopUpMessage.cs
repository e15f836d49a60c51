/*
 * A modal message built at runtime: a canvas with the text and two buttons, "PopUpAccept" and
 * "PopUpCancel". Either button closes the pop-up and then runs its action, if it has one.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using WELVEREX.Language;
using WELVEREX.TextDB;

namespace WELVEREX.PopUpUI
{
    /// <summary>
    /// Builds a pop-up at runtime: a canvas object holding the message text and an accept and a
    /// cancel button whose labels come from the text database. A click destroys the whole pop-up,
    /// then runs that button's action when one was given.
    /// </summary>
    public class PopUpMessage
    {
        private readonly string m_Text;
        private readonly Action m_OnCancel;
        private readonly Action m_OnAccept;

        /// <summary>
        /// Set by ShowMessage before any button is added, because AddButton parents to it and its
        /// click handlers destroy it.
        /// </summary>
        private GameObject m_PopUp;

        public PopUpMessage(string text, Action onCancel, Action onAccept)
        {
            m_Text = text;
            m_OnCancel = onCancel;
            m_OnAccept = onAccept;
        }

        public void ShowMessage()
        {
            m_PopUp = new GameObject("PopUpMessage");
            m_PopUp.AddComponent<Canvas>();

            AddText(m_PopUp.transform, "PopUpText", m_Text);
            // Labels are looked up when the pop-up is shown, so they follow the language current
            // at that moment.
            AddButton("PopUpAccept", TextDatabaseManager.T("TXT_POPUP_ACCEPT"), m_OnAccept);
            AddButton("PopUpCancel", TextDatabaseManager.T("TXT_POPUP_CANCEL"), m_OnCancel);
        }

        private void AddButton(string name, string label, Action action)
        {
            var buttonObject = new GameObject(name);
            buttonObject.transform.SetParent(m_PopUp.transform, false);
            AddText(buttonObject.transform, name + "Label", label);

            buttonObject.AddComponent<Button>().onClick.AddListener(() =>
            {
                // Object.Destroy takes effect at the end of the frame, so the pop-up still exists
                // while the action runs.
                UnityEngine.Object.Destroy(m_PopUp);
                if (action != null)
                {
                    action();
                }
            });
        }

        private static void AddText(Transform parent, string name, string text)
        {
            var textObject = new GameObject(name);
            textObject.transform.SetParent(parent, false);
            TextMeshProUGUI textComponent = textObject.AddComponent<TextMeshProUGUI>();
            // The font is read from the static field at build time; a later language change does
            // not update a pop-up already shown.
            textComponent.font = LanguageManager.currentFontAsset;
            textComponent.text = text;
        }
    }
}
