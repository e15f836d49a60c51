/*
 * The game's texts by tag for the current language. A dictionary is a text resource named by the
 * language's culture under AppSettings.LocalisationDictionaryResourcesPath (e.g. Localisation/en),
 * one "TAG=text" a line; lines without '=' are skipped. A language without a dictionary falls back
 * to AppSettings.DefaultLocalisationLanguageCulture. A tag without a text reads as the tag itself.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Jalvifen.Framework;

namespace WELVEREX.TextDB
{
    public static class TextDatabaseManager
    {
        public static event Action OnTextDatabaseInit;

        private static readonly Dictionary<string, string> s_Texts = new Dictionary<string, string>();

        private static readonly Dictionary<SystemLanguage, string> s_Cultures = new Dictionary<SystemLanguage, string>
        {
            { SystemLanguage.English, "en" }, { SystemLanguage.French, "fr" }
        };

        public static string T(string tag)
        {
            string text;
            return s_Texts.TryGetValue(tag, out text) ? text : tag;
        }

        public static void SetLanguage(SystemLanguage language)
        {
            string folder = Engine.Settings.LocalisationDictionaryResourcesPath;
            string culture;
            s_Cultures.TryGetValue(language, out culture);

            TextAsset dictionary = culture == null ? null : Resources.Load<TextAsset>(folder + "/" + culture);
            if (dictionary == null)
            {
                dictionary = Resources.Load<TextAsset>(folder + "/" + Engine.Settings.DefaultLocalisationLanguageCulture);
            }

            s_Texts.Clear();
            foreach (string line in dictionary.text.Split('\n'))
            {
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    s_Texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).TrimEnd('\r');
                }
            }

            if (OnTextDatabaseInit != null)
            {
                OnTextDatabaseInit();
            }
        }
    }
}
