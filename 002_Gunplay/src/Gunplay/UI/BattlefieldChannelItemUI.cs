/*
 * One row of the battlefield channel list: it fills the date and time through localized format
 * templates and the message text through BattlefieldService, and it reports its own height so the
 * parent list can stack rows.
 */
using UnityEngine;
using UnityEngine.UI;
using CynoFen;
using EvtaRio.Library;
using System;
using Gunplay.DataTransferObject;

namespace Gunplay.UI
{
    public class BattlefieldChannelItemUI : MonoBehaviour
    {
        private const float BASE_HEIGHT = 72.3f;
        private const int DATE_TEXT_TEMPLATE = 90844;
        private const int TIME_TEXT_TEMPLATE = 90845;

        [SerializeField]
        private RisingText DateText;
        [SerializeField]
        private RisingText TimeText;
        [SerializeField]
        private RisingText ContentText;

        public void SetDateAndTimeText(DateTime pClientForetime)
        {
            // The date template receives year, month and day as {0} to {2}; the time template
            // receives hour and minute as {0} and {1}.
            DateText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(DATE_TEXT_TEMPLATE), pClientForetime.Year, pClientForetime.Month, pClientForetime.Day);
            TimeText.text = string.Format(LocalizationManager.Instance.GetLocalizedString(TIME_TEXT_TEMPLATE), pClientForetime.Hour, pClientForetime.Minute);
        }

        public void SetContentText(string pMsgID, string[] pParameters)
        {
            ContentText.text = BattlefieldService.GetChannelContentText(pMsgID, pParameters);
        }

        public float GetItemUIHeight()
        {
            // Row height is a fixed part plus the content text's current height, so it is accurate
            // only after layout has sized that text.
            return BASE_HEIGHT + ContentText.rectTransform.sizeDelta.y;
        }

    }

}
