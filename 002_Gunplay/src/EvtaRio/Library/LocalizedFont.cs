/*
 * A component that sets its sibling Text's font size for the current language. It uses the first
 * matching entry in CustomFontSettings, or DefaultFontSetting when none matches. The size is
 * applied at Start and again whenever LocalizationManager raises LanguageChangedCallback. The
 * component subscribes in Start and unsubscribes in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EvtaRio.Library
{
    /// <summary>
    /// Different font size support for localized text.
    /// </summary>
    public class LocalizedFont : MonoBehaviour
    {
        /// <summary>
        /// Before using, please disable Text "Best Fit"
        /// </summary>
        [SerializeField]
        private FontSetting DefaultFontSetting;
        [SerializeField]
        private List<FontSetting> CustomFontSettings;

        private Text textComponent;

        private void Start()
        {
            textComponent = GetComponent<Text>();

            // Best Fit makes Text ignore fontSize, so it is turned off for the chosen size to take
            // effect.
            if (textComponent != null && textComponent.resizeTextForBestFit)
            {
                textComponent.resizeTextForBestFit = false;
                Debug.LogWarning("Disable 'Best Fit' by LocalizedFont");
            }

            ChangeFontSetting();

            LocalizationManager.Instance.LanguageChangedCallback += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            // The singleton outlives this component, so the handler is removed to keep it from
            // calling into a destroyed object.
            LocalizationManager.Instance.LanguageChangedCallback -= OnLanguageChanged;
        }

        private void OnLanguageChanged()
        {
            ChangeFontSetting();
        }

        private void ChangeFontSetting()
        {
            Language pLanguage = LocalizationManager.Instance.GetCurrentLanguage();
            var targetSetting = FindFontSetting(pLanguage);
            textComponent.fontSize = targetSetting.Size;
        }

        /// <summary>
        /// The first entry in list order wins, so later duplicates for the same language are
        /// ignored. A null list or no match falls back to the default.
        /// </summary>
        public FontSetting FindFontSetting(Language pLanguage)
        {
            if (CustomFontSettings != null)
            {
                for (int i = 0; i < CustomFontSettings.Count; i++)
                {
                    FontSetting setting = CustomFontSettings[i];
                    if (setting.Language == pLanguage)
                    {
                        return setting;
                    }
                }
            }
            return DefaultFontSetting;
        }

        /// <summary>
        /// Serializable so entries can be edited in the Inspector inside the list.
        /// </summary>
        [System.Serializable]
        public class FontSetting
        {
            public Language Language;
            public int Size;

            public FontSetting(Language pLanguage, int pSize)
            {
                Language = pLanguage;
                Size = pSize;
            }
        }
    }
}
