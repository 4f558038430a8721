/*
 * Shows a war's description and the names of its two camps, then reports the chosen camp index
 * through OnJoinCampCallback; closing only hides the panel.
 */
using EvtaRio.Library;
using System;
using UnityEngine;

namespace Gunplay.UI
{
    public class JoinCampUI : BaseUI
    {
        public const string PREFAB_NAME = "WorldWar/JoinCampUI";

        [SerializeField]
        private RisingText descText;
        [SerializeField]
        private RisingText redText;
        [SerializeField]
        private RisingText blueText;

        public Action<int> OnJoinCampCallback;

        public void SetWarData(Data.WarData pStaticWarData)
        {
            descText.text = LocalizationManager.Instance.GetLocalizedString(pStaticWarData.Description);
            redText.text = LocalizationManager.Instance.GetLocalizedString(pStaticWarData.Camp1Name);
            // blueText takes Camp0Name and redText takes Camp1Name, so camp 0 is paired with blue,
            // as in PlayerScoreItemUI and BattlefieldUI.
            blueText.text = LocalizationManager.Instance.GetLocalizedString(pStaticWarData.Camp0Name);
        }

        public void OnCloseButton()
        {
            UIManager.HideUI(this);
        }

        public void OnJoinButton(int pCampIndex)
        {
            if (OnJoinCampCallback != null)
            {
                // Nothing happens when no listener is attached; the index is passed through
                // exactly as given.
                OnJoinCampCallback(pCampIndex);
            }
        }
    }
}
