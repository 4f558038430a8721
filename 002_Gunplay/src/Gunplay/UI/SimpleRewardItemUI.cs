/*
 * Shows one reward entry as an icon with a localized amount, in one of three modes: a reward from
 * the reward table, a material with a given amount, or a currency. Each Init method clears the
 * other modes' ID and data. OnIcon then shows the reward tip for rewards, the material's name and
 * description for materials, and nothing for currencies.
 */
using Gunplay.Data;
using UnityEngine;
using UnityEngine.UI;
using EvtaRio.Library;
using CynoFen;


namespace Gunplay.UI
{
    // 簡易獎勵物品UI
    public class SimpleRewardItemUI : MonoBehaviour
    {
        /// <summary>
        /// String ID of the amount format; the localized text is used as a format pattern with the
        /// amount as {0}.
        /// </summary>
        private const int AMOUNT_TEXT = 90813;

        [SerializeField]
        private Image IconImage; //icon 

        [SerializeField]
        private RisingText AmountText; //數量 


        public string RewardID { get; private set; }
        public string MaterialID { get; private set; }

        private RewardData staticRewardData;
        private MaterialData staticMaterialData;

        public void InitUI(string pRewardID)
        {
            RewardID = pRewardID;
            MaterialID = null;

            // The reward's own RewardAmount is shown, not a caller-supplied amount.
            staticRewardData = StaticBase<string, RewardData, RewardDataManager>.Instance.Find(RewardID);
            staticMaterialData = null;

            RewardService.LoadRewardIcon(staticRewardData, IconImage);

            SetAmount(staticRewardData.RewardAmount);
        }


        public void InitUIForMaterial(string pMaterialID, int pAmount)
        {
            MaterialID = pMaterialID;
            RewardID = null;

            staticMaterialData = StaticBase<string, MaterialData, MaterialDataManager>.Instance.Find(pMaterialID);
            staticRewardData = null;

            UIService.LoadMaterialIcon(IconImage, staticMaterialData.Icon);

            SetAmount(pAmount);
        }


        public void InitUIForCurrency(ResourceType pResourceType, int pAmount)
        {
            MaterialID = null;
            RewardID = null;

            staticMaterialData = null;
            staticRewardData = null;

            UIService.LoadResourceIcon(IconImage, pResourceType);

            SetAmount(pAmount);
        }


        private void SetAmount(int pAmout)
        {
            string amountString = LocalizationManager.Instance.GetLocalizedString(AMOUNT_TEXT);

            // For example, a pattern "x{0}" with amount 5 gives "x5".
            amountString = string.Format(amountString, pAmout);
            AmountText.text = amountString;
        }


        //透過 EventTriggerListener 來呼叫
        public void OnIcon()
        {
            // RewardID is checked first; InitUI clears MaterialID, so at most one branch can
            // apply.
            if (!string.IsNullOrEmpty(RewardID))
            {
                RewardService.ShowRewardTip(staticRewardData);
            }
            else if (!string.IsNullOrEmpty(MaterialID))
            {
                UIService.ShowTipsUI(staticMaterialData.Name, staticMaterialData.Description, null);
            }
        }
    }
}
