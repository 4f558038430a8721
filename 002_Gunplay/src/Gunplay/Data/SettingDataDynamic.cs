/*
 * Keeps the player's sound, music, language and realtime-shadow choices in one lazily created
 * shared object backed by PlayerPrefsManager keys. The constructor runs on first access to
 * Instance. It reads the saved values, resolves the language and pushes the audio states to
 * AudioController. Each setter then updates its field, saves its key and, for sound, music and
 * language, forwards the change.
 */
using EvtaRio.Library;
using System;
using Gunplay.Data;
using Random = System.Random;
using Gunplay;
using UnityEngine;

namespace Gunplay.Data
{
    public class SettingDataDynamic
    {
        static SettingDataDynamic instance;
        const string AUDIO_KEY = "AUDIO_KEY";
        const string MUSIC_KEY = "MUSIC_KEY";
        const string LANGUAGE_KEY = "LANGUAGE_KEY";

        const string REALTIME_SHADOW_KEY = "REALTIME_SHADOW_KEY";

        public static SettingDataDynamic Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SettingDataDynamic();
                }

                return instance;
            }
        }
        public Language languageMode;
        public bool soundState = true;
        public bool musicState = true;
        public bool realtimeShadowMode { get; private set; }
        public SettingDataDynamic()
        {
            soundState = PlayerPrefsManager.GetOrCreateKey<bool>(AUDIO_KEY, true);
            musicState = PlayerPrefsManager.GetOrCreateKey<bool>(MUSIC_KEY, true);

            // A value of -1 means no language has been saved yet; any stored value is cast
            // straight back to Language.
            int languageKey = PlayerPrefsManager.GetOrCreateKey<int>(LANGUAGE_KEY, -1);

            if (languageKey == -1)
            {
                Language language = ToGameLanguage();
                // Passing true also writes DefaultLanguage. SetLanguage always stores
                // LANGUAGE_KEY, so later runs find that key and skip device detection.
                SetLanguage(language, true);
            }
            else
            {
                SetLanguage((Language)languageKey);
            }

            realtimeShadowMode = PlayerPrefsManager.GetOrCreateKey<bool>(REALTIME_SHADOW_KEY, true);
            // Applies the loaded states so playback matches the saved choices from the start.
            NotifyChangedAudio();
            NotifyChangedMusic();
        }

        /// <summary>
        /// Maps seven device languages onto game languages; any other, such as
        /// SystemLanguage.Korean, falls back to English.
        /// </summary>
        Language ToGameLanguage()
        {
            SystemLanguage deviceLanguage = DeviceLanguage.GetLanguage();

            switch (deviceLanguage)
            {
                case SystemLanguage.ChineseTraditional: return Language.TraditionalChinese;
                case SystemLanguage.ChineseSimplified: return Language.SimplifiedChinese;
                case SystemLanguage.Japanese: return Language.Japanese;
                case SystemLanguage.Italian: return Language.Italian;
                case SystemLanguage.Spanish: return Language.Spanish;
                case SystemLanguage.French: return Language.French;
                case SystemLanguage.German: return Language.German;
                default: return Language.English;
            }
        }

        public void SetSound(bool state)
        {
            soundState = state;
            PlayerPrefsManager.SetKey(AUDIO_KEY, soundState);
            NotifyChangedAudio();
        }

        public void SetMusic(bool state)
        {
            musicState = state;
            PlayerPrefsManager.SetKey(MUSIC_KEY, musicState);
            NotifyChangedMusic();
        }

        public void SetLanguage(Language mode, bool pSaveAsDefault = false)
        {
            languageMode = mode;

            // DefaultLanguage is written only on request, while LANGUAGE_KEY records every change.
            if (pSaveAsDefault) PlayerPrefsManager.SetKey("DefaultLanguage", (int)mode);

            PlayerPrefsManager.SetKey(LANGUAGE_KEY, (int)mode);
            // Reloads the LocalizedText table right away, including during construction.
            LocalizationManager.Instance.LoadLocalizedText("LocalizedText", mode);
        }

        public void SetRealtimeShadow(bool state)
        {
            realtimeShadowMode = state;
            PlayerPrefsManager.SetKey(REALTIME_SHADOW_KEY, realtimeShadowMode);
        }



        /// <summary>
        /// Both notifiers send the current field values, so callers must set the field first.
        /// </summary>
        void NotifyChangedMusic()
        {
            AudioController.Instance.SetMusic(musicState);
        }

        void NotifyChangedAudio()
        {
            AudioController.Instance.SetSound(soundState);
        }
    }
}
