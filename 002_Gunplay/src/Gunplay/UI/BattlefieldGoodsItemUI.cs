/*
 * One goods entry in the battlefield shop: an icon and localized buff texts from static goods
 * data, plus a footer that shows either a price with a buy button or a countdown to expiry.
 * SetClientExpireTime starts per-frame polling in Update, and once the expiry passes, the entry
 * switches itself back to the buy button. The buy button hands this entry's GameObject to
 * OnBuyButtonCallback so the owner can tell which item was pressed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EvtaRio.Library;
using Gunplay.Data;

namespace Gunplay.UI
{
    public class BattlefieldGoodsItemUI : MonoBehaviour
    {
        [SerializeField]
        private Image iconImage;
        [SerializeField]
        private RisingText buffTargetText;
        [SerializeField]
        private RisingText buffEffectText;
        [SerializeField]
        private GameObject buyButtonGobj;
        [SerializeField]
        private RisingText priceText;
        [SerializeField]
        private GameObject timeLeftGobj;
        [SerializeField]
        private RisingText timeLeftText;
        [SerializeField]
        private Image currencyImage;

        /// <summary>
        /// Selects which of the two footer objects is active; SetDisplayType keeps them mutually
        /// exclusive.
        /// </summary>
        public enum DisplayType
        {
            BuyButton,
            TimeLeft
        }
        public Action<GameObject> OnBuyButtonCallback;

        private bool isCountingDown;
        private DateTime expireTime;
        private TimeSpan timeLeft;

        public void SetGoodsData(BattlefieldGoodsData pStaticGoodsData)
        {
            UIService.LoadBattlefieldGoodsIcon(iconImage, pStaticGoodsData.Icon);
            buffTargetText.text = LocalizationManager.Instance.GetLocalizedString(pStaticGoodsData.TargetDesc);
            buffEffectText.text = LocalizationManager.Instance.GetLocalizedString(pStaticGoodsData.EffectDesc);
        }

        public void SetDisplayType(DisplayType pType)
        {
            switch (pType)
            {
                case DisplayType.BuyButton:
                    buyButtonGobj.SetActive(true);
                    timeLeftGobj.SetActive(false);
                    break;
                case DisplayType.TimeLeft:
                    buyButtonGobj.SetActive(false);
                    timeLeftGobj.SetActive(true);
                    break;
            }
        }

        public void SetPrice(int pCostType, int pPrice)
        {
            // The int cost type is cast to ResourceType; only Coin and Diamond have icons, and
            // other values log an error and leave the image unchanged.
            UIService.LoadResourceIcon(currencyImage, (ResourceType)pCostType);
            priceText.text = pPrice.ToString();
        }

        /// <summary>
        /// Only starts the countdown; the display type must be set to TimeLeft separately for the
        /// text to be visible.
        /// </summary>
        public void SetClientExpireTime(DateTime pExpireTime)
        {
            expireTime = pExpireTime;
            isCountingDown = true;
        }

        private void UpdateTimeLeftText()
        {
            timeLeft = TimeUtility.CalculateClientTimeLeft(expireTime);
            // Past the expiry, the span is clamped to zero, polling stops and the buy button
            // returns, so expiry needs no outside call.
            if (timeLeft.Ticks < 0)
            {
                isCountingDown = false;
                timeLeft = TimeSpan.Zero;
                SetDisplayType(DisplayType.BuyButton);
            }
            timeLeftText.text = TimeUtility.GetTimeLeftText(timeLeft);
        }

        private void Update()
        {
            if (isCountingDown)
            {
                UpdateTimeLeftText();
            }
        }

        public void OnBuyButton()
        {
            if (OnBuyButtonCallback != null)
            {
                // Passing the GameObject rather than an index lets the owner find the item in its
                // own list.
                OnBuyButtonCallback(gameObject);
            }
        }
    }
}
