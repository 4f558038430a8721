/*
 * Screen for the music, sound and language settings. It builds a top bar with a back button and
 * shows the stored settings by switching on one toggle per group. User toggle changes are turned
 * into toggle indexes and passed to public callbacks that the owner assigns. LoadSettings must run
 * before the top bar exists, because it is what calls InitUI.
 */
using System;
using Gunplay.Data;
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;

namespace Gunplay.UI
{
    public class SettingUI : BaseUI, IJoystickController
    {
        public const string PREFAB_NAME = "Main/SettingUI";

        private enum FocusTarget
        {
            Music,
            Sound,
            Language
        }

        [SerializeField] private RectTransform TopAreaParent;
        [SerializeField] private Toggle[] MusicToggles;
        [SerializeField] private Toggle[] SoundToggles;
        [SerializeField] private Toggle[] LanguageToggles;

        public Action OnBackButtonCallback;
        public Action<int> OnMusicChangeCallback;
        public Action<int> OnSoundChangeCallback;
        public Action<int> OnLanguageChangeCallback;

        private int musicIndex = 0;
        private int soundIndex = 0;
        private int langIndex = 0;

        private TopInfoUI topInfoUI;
        
        /// <summary>
        /// Colour for the selected toggle's graphic. Every toggle that is switched off gets
        /// colorOff.
        /// </summary>
        private Color colorOn = new Color32(55, 100, 229, 255);
        private Color colorOff = Color.white;

        /// <summary>
        /// Guarded by the null check, so calling LoadSettings more than once creates the top bar
        /// and subscribes OnBackButton only once.
        /// </summary>
        private void InitUI()
        {
            //[置入上方區域]
            //返回鍵UI ， Prefab:topInfoUIGobj
            if (topInfoUI == null)
            {
                GameObject topInfoUIGobj = UnityEngine.Object.Instantiate(UIService.LoadUI(UIService.UIType.TopInfoUI));
                topInfoUIGobj.transform.SetParent(TopAreaParent, false);
                UIUtils.StretchUIGobj(topInfoUIGobj);
                topInfoUI = topInfoUIGobj.GetComponent<TopInfoUI>();
                topInfoUI.SetUIType(TopInfoUI.UIType.BackButton);
                topInfoUI.OnBackButtonCallback += OnBackButton;
            }


        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (topInfoUI != null)
            {
                // Removes the subscription added in InitUI, so the top bar no longer holds a
                // handler on this destroyed object.
                topInfoUI.OnBackButtonCallback -= OnBackButton;
            }
        }

        /// <summary>
        /// Each stored value becomes an index into its toggle array, so the toggles must be ordered
        /// to match the values of their settings. A value outside an array's range throws when the
        /// toggle is indexed.
        /// </summary>
        public void LoadSettings(SettingDataDynamic pSettingData)
        {
            InitUI();
            musicIndex = Convert.ToInt32(pSettingData.musicState);
            MusicToggles[musicIndex].isOn = true;
            UpdateToggleColor(MusicToggles[musicIndex]);
            
            soundIndex = Convert.ToInt32(pSettingData.soundState);
            SoundToggles[soundIndex].isOn = true;
            UpdateToggleColor(SoundToggles[soundIndex]);
            
            langIndex = (int)pSettingData.languageMode;
            LanguageToggles[langIndex].isOn = true;
            UpdateToggleColor(LanguageToggles[langIndex]);
        }

        private void UpdateToggleColor(Toggle pToggle)
        {
            if (pToggle.isOn)
            {
                pToggle.targetGraphic.color = colorOn;
            }
            else
            {
                pToggle.targetGraphic.color = colorOff;
            }
        }
        private void UpdateLangToggle(Toggle pToggle)
        {
            RisingText text = pToggle.GetComponent<RisingText>();
            text.enabled = pToggle.isOn;
        }

        private void OnBackButton()
        {
            if (OnBackButtonCallback != null)
            {
                OnBackButtonCallback();
            }
        }

        /// <summary>
        /// Recolours the toggle whether it turned on or off, so the one being switched off also
        /// returns to colorOff. Only the toggle that turned on reports its position in
        /// MusicToggles. The click sound plays only when a callback is assigned.
        /// </summary>
        public void OnMusicChange(Toggle pToggle)
        {
            UpdateToggleColor(pToggle);
            if (pToggle.isOn)
            {
                int index = Array.IndexOf(MusicToggles, pToggle);
                if (OnMusicChangeCallback != null)
                {
                    OnMusicChangeCallback(index);
                    AudioController.Instance.PlayDefaultClick();
                }
            }
        }

        /// <summary>
        /// Works the same way as OnMusicChange, using SoundToggles and the sound callback.
        /// </summary>
        public void OnSoundChange(Toggle pToggle)
        {
            
            UpdateToggleColor(pToggle);
            if (pToggle.isOn)
            {
                int index = Array.IndexOf(SoundToggles, pToggle);
                if (OnSoundChangeCallback != null)
                {
                    OnSoundChangeCallback(index);
                    AudioController.Instance.PlayDefaultClick();
                }
            }
        }

        /// <summary>
        /// Works the same way as OnMusicChange, reporting the position in LanguageToggles to the
        /// language callback.
        /// </summary>
        public void OnLanguageChange(Toggle pToggle)
        {
            UpdateToggleColor(pToggle);
            if (pToggle.isOn)
            {
                int index = Array.IndexOf(LanguageToggles, pToggle);
                if (OnLanguageChangeCallback != null)
                {
                    OnLanguageChangeCallback(index);
                    AudioController.Instance.PlayDefaultClick();
                }
            }
        }
    }
}
