/*
 * Keeps a UI Text showing the localized string for its ID. The string is set in Start and
 * re-fetched whenever the language changes. SetText can switch the ID at runtime and reports each
 * new string through TextChangedCallback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EvtaRio.Library;

namespace EvtaRio.Library
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        public Action<string> TextChangedCallback;

        [SerializeField]
        private int ID;

        public Text TextComponent
        {
            get;
            private set;
        }

        private void Start()
        {
            SetText(ID);

            LocalizationManager.Instance.LanguageChangedCallback += OnLanguageChanged;
        }

        private void OnDestroy()
        {
            LocalizationManager.Instance.LanguageChangedCallback -= OnLanguageChanged;
        }

        private void OnLanguageChanged()
        {
            SetText(ID);
        }

        public void SetText(int pID)
        {
            // Fetched lazily so SetText also works when called before Start.
            if (TextComponent == null)
            {
                TextComponent = GetComponent<Text>();
            }

            // Stored so that later language changes re-fetch the newly assigned ID.
            ID = pID;
            TextComponent.text = LocalizationManager.Instance.GetLocalizedString(pID);

            if (TextChangedCallback != null)
            {
                TextChangedCallback(TextComponent.text);
            }
        }
    }
}
