/*
 * Popup that presents a newly unlocked character. SetDisplayCharacter stores a tap callback, loads
 * the character's portrait, animates the portrait and a light image, and fills in a localized
 * unlock message. OnTouchScreen later invokes the stored callback. Ally data is looked up by the
 * same id twice, once for the portrait and once for the name.
 */
using EvtaRio.Library;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using EvtaRio.Library.DataTransmission;
using Gunplay.Data;
using Gunplay.Feature;
using Gunplay.DataTransferObject;
using CynoFen;
using UPersian.Components;

namespace Gunplay.UI
{
    public class UnlockCharacterUI : BaseUI
    {
        public const string PREFAB_NAME = "Main/UnlockCharacterUI";
        /// <summary>
        /// Localization key whose string is used as a format pattern, with the character's
        /// localized name as argument {0}.
        /// </summary>
        private const uint UNLOCK_CHAR_TEXT = 90611u;

        [SerializeField]
        private Image UnlockCharacter = null;
        [SerializeField]
        private Image Light = null;
        [SerializeField]
        private RisingText UnlockDescription = null;
        [SerializeField]
        private ClickListener ConfirmListener = null;

        private System.Action TouchScreenCallback = null;

        private const float ANIMATION_TIME = 0.8f;

        private const float CHARACTER_SCALE_TIME = 0.5f;
        private const float LIGHT_DELAY_TIME = 0.33f;
        private const float LIGHT_FADE_TIME = 0.33f;

        private const string PORTRAIT_PATH = "Image/Character/";

        public void SetDisplayCharacter(int pCharacterID, System.Action pTouchScreenCallback)
        {
            TouchScreenCallback = pTouchScreenCallback;

            LoadHead(pCharacterID);

            // The portrait starts black and at zero scale. It grows to full size in 0.5 s, then
            // tints from black to white over 0.8 s, so the full reveal takes about 1.3 s.
            UnlockCharacter.color = Color.black;
            UnlockCharacter.transform.localScale = Vector3.zero;

            UnlockCharacter.transform.DOScale(Vector3.one, CHARACTER_SCALE_TIME).OnComplete(() =>
            {
                UnlockCharacter.DOColor(Color.white, ANIMATION_TIME);
            });

            // Keeps the light's RGB but zeroes alpha so the fade starts invisible. It fades in
            // from 0.33 s to 0.66 s, while the portrait is still scaling.
            Light.color = new Color(Light.color.r, Light.color.g, Light.color.b, 0);
            Light.DOFade(1, LIGHT_FADE_TIME).SetDelay(LIGHT_DELAY_TIME);

            string unlockMsg = GetUnlockDescriptionString(pCharacterID);
            UnlockDescription.text = unlockMsg;
        }

        private void LoadHead(int pCharacterID)
        {
            AllyData ally = AllyDataManager.Instance.Find(pCharacterID);
            // The sprite is loaded from Resources at "Image/Character/" plus the ally's Portrait
            // value. Resources.Load returns null if nothing is found there.
            Sprite sprite = Resources.Load<Sprite>(PORTRAIT_PATH + ally.Portrait);
            UnlockCharacter.sprite = sprite;
        }

        private string GetUnlockDescriptionString(int pCharacterID)
        {
            string charName = GetCharacterName(pCharacterID);
            string unlockMsg = LocalizationManager.Instance.GetLocalizedString(UNLOCK_CHAR_TEXT);
            string result = string.Format(unlockMsg, charName);
            return result;
        }

        private string GetCharacterName(int pCharacterID)
        {
            AllyData ally = AllyDataManager.Instance.Find(pCharacterID);
            string allyName = LocalizationManager.Instance.GetLocalizedString(ally.Name);
            return allyName;
        }

        /// <summary>
        /// Does nothing if no callback was stored, for example before SetDisplayCharacter is
        /// called.
        /// </summary>
        public void OnTouchScreen()
        {
            if (TouchScreenCallback != null)
            {
                TouchScreenCallback();
            }
        }
    }
}
