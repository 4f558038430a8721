/*
 * Shows a rank reward tier: its localized name and one reward icon for each reward in the mail the
 * tier points to.
 */
using UnityEngine;

namespace Gunplay.UI
{
    public class RankRewardItemUI : MonoBehaviour
    {
        [SerializeField]
        private RisingText nameText;
        [SerializeField]
        private RectTransform stageRewardItemParent;

        private GameObject simpleRewardItemPrefab;

        public void SetRankRewardData(Data.RankRewardData pStaticRankRewardData)
        {
            nameText.text = EvtaRio.Library.LocalizationManager.Instance.GetLocalizedString(pStaticRankRewardData.Name);

            // Rewards come from the MailData found by the tier's Mail ID, not from the tier record
            // itself.
            Data.MailData mailData = Data.MailDataManager.Instance.Find(pStaticRankRewardData.Mail);
            simpleRewardItemPrefab = UIService.LoadUI(UIService.UIType.SimpleRewardItemUI);
            // Icons are added under the parent without removing any already there, so each call
            // appends another set.
            for (int i = 0; i < mailData.Rewards.Length; i++)
            {
                GameObject rewardObj = GameObject.Instantiate(simpleRewardItemPrefab);
                rewardObj.transform.SetParent(stageRewardItemParent, false);
                SimpleRewardItemUI simpleRewardUI = rewardObj.GetComponent<SimpleRewardItemUI>();
                simpleRewardUI.InitUI(mailData.Rewards[i]);
            }
        }
    }
}
