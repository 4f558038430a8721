/*
 * A singleton created on first access holds a table from integer text ID to text for one language.
 * The table is loaded from the Resources file named <fileName>_<Language>. A load first raises
 * LanguageLoadedCallback, then records the language and raises LanguageChangedCallback only if the
 * language differs. LocalizedText and LocalizedFont subscribe to that callback to refresh
 * themselves. Lookups turn escaped newlines into real ones and square-bracket tags into rich-text
 * tags.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parameterless constructor and public setter let Newtonsoft fill Text from each JSON entry.
/// </summary>
public class LocalizationItem
{
    public string Text { get; set; }

    public LocalizationItem()
    {

    }
}

namespace EvtaRio.Library
{
    public class LocalizationManager
    {
        /// <summary>
        /// Starts at the enum's default value, so loading that same language first raises no change
        /// callback.
        /// </summary>
        private Language language;
        /// <summary>
        /// Key: Text's ID, Value: LocalizationItem
        /// </summary>
        private Dictionary<int, LocalizationItem> localizedText;
        private const string missingTextString = "Localized text not found";
        public Action LanguageLoadedCallback;
        public Action LanguageChangedCallback;
        private static LocalizationManager instance = null;

        public static LocalizationManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LocalizationManager();
                }
                return instance;
            }
        }

        public bool HasData()
        {
            return localizedText != null;
        }

        /// <summary>
        /// Load json data into form of Dictionary.
        /// </summary>
        /// <param name="pFileName">Static file name</param>
        /// <param name="pLanguage">Test language to show</param>
        public void LoadLocalizedText(string pFileName, Language pLanguage = Language.TraditionalChinese)
        {
            if (localizedText != null)
            {
                localizedText.Clear();
            }

            localizedText = new Dictionary<int, LocalizationItem>();

            // Example: "Text" with the default language gives "Text_TraditionalChinese", loaded
            // from Static/Text_TraditionalChinese in Resources.
            string filePostfix = pFileName + "_" + pLanguage.ToString();

            string json = TextLoader.LoadFile(filePostfix, true);
            // JSON object keys are numeric strings such as {"12":{"Text":"Hi"}}, which are
            // converted to int keys.
            localizedText = JsonConvert.DeserializeObject<Dictionary<int, LocalizationItem>>(json);

            // Runs before SetLanguage, so a handler calling GetCurrentLanguage here still sees the
            // previous language.
            if (LanguageLoadedCallback != null)
            {
                LanguageLoadedCallback();
            }

            Debug.Log("Localization Data loaded. Total count: " + localizedText.Count);

            SetLanguage(pLanguage);
        }

        private void SetLanguage(Language pLanguage)
        {
            if (language != pLanguage)
            {
                language = pLanguage;
                if (LanguageChangedCallback != null)
                {
                    LanguageChangedCallback();
                }
            }
        }

        public Language GetCurrentLanguage()
        {
            return language;
        }

        public string GetLocalizedStringWithoutNewLine(uint pKey)
        {
            string text = GetLocalizedString(pKey);
            // Runs after the conversion below, so escaped \n markers from the data are removed as
            // well.
            text = text.Replace("\n", string.Empty);
            return text;
        }

        public string GetLocalizedString(uint pKey)
        {
            // In C#'s default unchecked context, keys above int.MaxValue wrap to negative numbers
            // and cannot match a positive ID.
            return GetLocalizedString((int)pKey);
        }

        /// <summary>
        /// Based on the key to find the matching text according to current Language.
        /// </summary>
        /// <param name="pKey"></param>
        /// <returns></returns>
        public string GetLocalizedString(int pKey)
        {
            // Before any load, lookups return an empty string and log an error.
            if (localizedText == null)
            {
                Debug.LogError("Load Localization Data First!");
                return string.Empty;
            }

            string result = missingTextString;
            if (localizedText.ContainsKey(pKey))
            {
                LocalizationItem data = localizedText[pKey];

                if (!string.IsNullOrEmpty(data.Text))
                {
                    string text = data.Text;
                    // The data stores line breaks as a backslash followed by n. Every square
                    // bracket becomes an angle bracket, so [b]Hi[/b] turns into <b>Hi</b>, and
                    // literal brackets can never be shown.
                    text = text.Replace("\\n", "\n");
                    text = text.Replace("[", "<");
                    text = text.Replace("]", ">");
                    return text;
                }
                else
                {
                    result = "[" + pKey + "] text not found";
                }
            }
            else
            {
                // An unknown key and an empty text both give a message such as "[12] text not
                // found".
                result = "[" + pKey + "] text not found";
            }
            return result;
        }
    }
}
